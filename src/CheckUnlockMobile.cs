/*
 * Registers itself with UnlockMobile for its lifetime and shows target only while the mobile
 * full-version flag is false.
 */
using UnityEngine;

public class CheckUnlockMobile : MonoBehaviour {
  public GameObject target;

  void Awake() {
    UnlockMobile.AddCheck(this);
  }

  void OnDestroy() {
    UnlockMobile.RemoveCheck(this);
  }

  void Start() {
    Refresh();
  }

  public void Refresh() {
    if (target) {
      target.SetActive(!UnlockMobile.mobileIsFullVersion);
    }
  }
}
