/*
 * Persistent loading overlay. Awake keeps the first instance across scene loads and destroys later
 * copies. Show resets the bar, activates the image for the named scene, picks a random localized
 * hint and turns on Update's work. While it is showing, Update writes the loading or waiting
 * caption and turns Photon's level-loading progress into the bar and a percentage. Hide stops the
 * updates, deactivates the object and resets the bar and text.
 */
using System;
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Slider Slider;
    public TextMeshProUGUI PercentageText;
    public GameObject Map1Image;
    public GameObject Map2Image;
    public GameObject Map3Image;
    public GameObject Map4Image;
    public GameObject Map5Image;

    public TextMeshProUGUI HintText;
    public TextMeshProUGUI DescText;

    public List<LocalizedString> Hints;
    public LocalizedString LoadingText;
    public LocalizedString WaitingText;
    /// <summary>
    /// Show and Hide both reset this to false, so a waiting caption has to be requested after Show.
    /// </summary>
    public bool ShowWaitingText;


    bool Showing;

    private static LoadingScreen instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Showing)
        {
            if (ShowWaitingText)
            {
                DescText.text = WaitingText.GetLocalizedString();
            }
            else
            {
                DescText.text = LoadingText.GetLocalizedString();
            }
            // Progress is divided by 0.9 and clamped, so 0.9 already shows a full bar; 0.45 gives
            // 0.5 and the text "50%".
            float progress = Mathf.Clamp01(PhotonNetwork.LevelLoadingProgress / 0.9f);
            Slider.value = progress;

            PercentageText.text = (progress * 100).ToString("0") + "%";
        }
    }

    public void Show(string missionName)
    {
        Slider.value = 0;
        Showing = true;
        ShowWaitingText = false;

        // A scene name with no case leaves all five map images as they were.
        switch (missionName)
        {
            case "RealScene1":
                Map1Image.SetActive(true);
                Map2Image.SetActive(false);
                Map3Image.SetActive(false);
                Map4Image.SetActive(false);
                Map5Image.SetActive(false);
                break;
            case "CraterVillage":
                Map1Image.SetActive(false);
                Map2Image.SetActive(true);
                Map3Image.SetActive(false);
                Map4Image.SetActive(false);
                Map5Image.SetActive(false);
                break;
            case "IslandMap":
                Map1Image.SetActive(false);
                Map2Image.SetActive(false);
                Map3Image.SetActive(true);
                Map4Image.SetActive(false);
                Map5Image.SetActive(false);
                break;
            case "WizardsMaze":
                Map1Image.SetActive(false);
                Map2Image.SetActive(false);
                Map3Image.SetActive(false);
                Map4Image.SetActive(true);
                Map5Image.SetActive(false);
                break;
            case "RisingWaterIsland":
                Map1Image.SetActive(false);
                Map2Image.SetActive(false);
                Map3Image.SetActive(false);
                Map4Image.SetActive(false);
                Map5Image.SetActive(true);
                break;
            default:
                break;
        }


        gameObject.SetActive(true);
        // Hints must hold at least one entry, because an empty list cannot be indexed.
        HintText.text = Hints[RandomNumberGenerator.randomInt(0, Hints.Count)].GetLocalizedString();


    }

    public void Hide()
    {
        Showing = false;
        ShowWaitingText = false;
        gameObject.SetActive(false);
        Slider.value = 0;
        PercentageText.text = "0%";
    }
}
