/// <summary>
/// PropsManager effect slots; clear of the literal slots 1, 4 and 5 used elsewhere.
/// </summary>
public enum EFFECT
{
	OPENCHEST = 2,
	STAR = 3
}
