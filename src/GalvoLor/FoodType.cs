/*
 * Eleven kinds of food, valued 0 for Candy up to 10 for IceCream.
 */
namespace GalvoLor
{
	public enum FoodType
	{
		Candy,
		Pretzel,
		Bean,
		Cookie,
		Sugar,
		Donut,
		Lollipop,
		Mallow,
		Chocolate,
		Cupcake,
		IceCream
	}
}
