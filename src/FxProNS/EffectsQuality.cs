/*
 * Lists four effect quality levels, from High down to Fastest.
 */
namespace FxProNS {
	public enum EffectsQuality {
		High,
		Normal,
		Fast,
		Fastest
	}
}
