/*
 * Table tutorial UI with a cue power step, a power pointer placed on x, and pivot arrays for
 * pointers.
 */
using UnityEngine;

namespace XPool.Tutorial
{
	public interface ITableTutorialUI
	{
		void SetActive(bool isActive);

		void ShowCuePower();

		void SetXPositionPowerPointer(float x);

        RectTransform GetCuePowerTutorialArea();

        Vector3[] GetCuePointerPivots();

        Vector3[] GetPowerPointerPivots();
    }
}
