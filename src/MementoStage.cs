/*
 * Holds a single stage's open flag and choco gain, which start closed and at zero, with plain
 * setters and no range checks.
 */
using UnityEngine;

public class MementoStage
{
	private bool isOpen = false;
	private int chocoGain = 0;
	
	public MementoStage() { }

	public int GetChocoGain()
	{
		return chocoGain;
	}

	public void SetChocoGain(int choco)
	{
		chocoGain = choco;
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
}
