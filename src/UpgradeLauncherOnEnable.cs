/*
 * Re-runs the upgrade button check each time this object becomes enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeLauncherOnEnable : MonoBehaviour
{
    private void OnEnable()
    {
        GameManager.instance.GetComponent<UpgradeManager>().CheckUpgradesButtons();
    }
}
