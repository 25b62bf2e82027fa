/*
 * Relays the camera's OnPreCull as three optional actions called in a fixed order: before, main,
 * then after. Any that are null are skipped.
 */
using UnityEngine;

public class PreCull : MonoBehaviour {
    public System.Action PreCullEvt;

    public System.Action BeforePreCullEvt;

    public System.Action AfterPreCullEvt;
	
	void OnPreCull() {
        if (BeforePreCullEvt != null) {
            BeforePreCullEvt();
        }

        if (PreCullEvt != null) {
            PreCullEvt();
        }

        if (AfterPreCullEvt != null) {
            AfterPreCullEvt();
        }
	}
}
