/*
 * Defines two spawn modes, Static and OnDirection, as an enum.
 */
namespace MagicalFX
{
	public enum SpawnMode
	{
		Static,
		OnDirection
	}
}
