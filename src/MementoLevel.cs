/// <summary>
/// Holds one level's open flag and its STAGE_COUNT stages. Only the first stage is opened at
/// creation, while the level itself starts locked, and GetChocoTotal sums each stage's choco gain.
/// </summary>
public class MementoLevel
{
	private bool isOpen = false;

	public MementoStage[] mStage;

	public MementoLevel()
	{
		mStage = new MementoStage[MementoConstants.STAGE_COUNT];
		for (int idx = 0; idx < mStage.Length; idx++)
		{
			mStage[idx] = new MementoStage();
		}
		mStage[0].Open();
	}

	public bool IsOpen()
	{
		return isOpen;
	}

	public void Open()
	{
		isOpen = true;
	}

	public void Lock()
	{
		isOpen = false;
	}

	public int GetChocoTotal()
	{
		int result = 0;

		for (int idx = 0; idx < MementoConstants.STAGE_COUNT; idx++)
		{
			result += mStage[idx].GetChocoGain();
		}

		return result;
	}
}
