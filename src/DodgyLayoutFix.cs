/*
 * Forces this object's UI layout to rebuild once on Start and again each time the selected locale
 * changes. Each rebuild is a chain of coroutines: after 0.2 seconds the RectTransform layout is
 * rebuilt, and after another 0.2 seconds any LayoutGroup on the object is switched off and on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;

//There's a bug in unity's localization package. This is a scuffed way of fixing it.
// https://forum.unity.com/threads/localization-pack-is-destroying-my-project.1104023/#post-7369751
public class DodgyLayoutFix : MonoBehaviour{
    void Start() {
        LocalizationSettings.SelectedLocaleChanged += ChangedLocaleEvent;
        RebuildLayout();
    }

    private void OnDestroy() {
        // Unsubscribing here stops the static locale event from calling back into a destroyed
        // object.
        LocalizationSettings.SelectedLocaleChanged -= ChangedLocaleEvent;
    }

    void Update() {
    }

    void ChangedLocaleEvent( Locale locale ) {
        RebuildLayout();
    }


    public void RebuildLayout() {
        // Coroutines cannot start on an inactive object, so locale changes while it is hidden are
        // skipped.
        if (gameObject.activeInHierarchy) {
            StartCoroutine( ForceRebuild() );
        }
    }


    public IEnumerator ForceRebuild() {
        yield return new WaitForSeconds( 0.2f );
        LayoutRebuilder.ForceRebuildLayoutImmediate( GetComponent<RectTransform>() );
        StartCoroutine( resetLayoutGroup() );
    }


    public IEnumerator resetLayoutGroup() {
        yield return new WaitForSeconds( 0.2f );

        LayoutGroup layoutGroup = gameObject.GetComponent<LayoutGroup>();
        if (layoutGroup != null) {
            layoutGroup.enabled = false;
            layoutGroup.enabled = true;
        }

    }
}
