/// <summary>
/// The rooms the camera moves between; the values are bit flags stepped by shifting (RoomCameraController).
/// </summary>
public enum Room
{
	Capsule = 1,
	Character = 2,
	Wardrobe = 4,
	Main = 8,
	Battle = 16
}
