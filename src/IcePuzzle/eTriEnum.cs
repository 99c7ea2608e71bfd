/*
 * Trigger roles and timings; each timing alias shares its stage value.
 */
namespace IcePuzzle
{
	public enum eTriRole
	{
		You = 1,
		God = 2
	}
	public enum eTriTiming
	{
		StageStart = 1,
		StageEnd = 2,
		BeforeGamePlay = StageStart,
		AfterStageComplete = StageEnd
	}
}
