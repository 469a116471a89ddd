/*
 * Shows one tutorial dialog the first time the local player enters this object's trigger collider
 * or Trigger is called. This happens only if tutorials are enabled and every listed prerequisite
 * tutorial is already completed. Completion is recorded in the tutorialComplete flag and in the
 * controller's CompletedTutorials list, which other triggers read as prerequisites.
 */
using System;
using System.Collections.Generic;
using Michsky.UI.Dark;
using UnityEngine;
using static TutorialController;

public class TutorialTrigger : MonoBehaviour
{
    public string TutorialName;
    public ModalWindowManager TutorialDialog;
    public TutorialController TutorialController;
    public string DialogName;
    public List<string> PrerequisiteTutorials;
    public bool tutorialComplete = false;
    public bool DisablePickupTrigger = false;
    public bool disableColliderTrigger = false;

    // Start is called before the first frame update
    void Start()
    {
        if(TutorialController == null){
            TutorialController = FindObjectOfType<TutorialController>();
        }

        if(TutorialController != null && TutorialDialog == null){
            // With no dialog assigned, it is looked up by DialogName, and only when a controller
            // was found.
            TutorialDialog = GameObject.Find(DialogName).GetComponent<ModalWindowManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Trigger(){

        if(TutorialController != null && TutorialController.TutorialEnabled && !tutorialComplete){
            // A tutorial already completed elsewhere is marked done without showing the dialog
            // again.
            if(TutorialController.CompletedTutorials.Contains(TutorialName)){
                tutorialComplete = true;
                return;
            }
            var preReqsComplete = true;
            PrerequisiteTutorials.ForEach((req) => {if(!TutorialController.CompletedTutorials.Contains(req)){ preReqsComplete = false;}});

            // If any prerequisite is missing nothing changes, so a later call can still show the
            // dialog. With prerequisites a and b and only a completed, the dialog stays hidden.
            if(preReqsComplete){
                tutorialComplete = true;

                TutorialController.SetTutorialWindowShowing(TutorialDialog);
                TutorialController.CompletedTutorials.Add(TutorialName);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == PhotonPlayerManager.LocalPlayerInstance && !disableColliderTrigger){
            Trigger();
        }
    }
}
