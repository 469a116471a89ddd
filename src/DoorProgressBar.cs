using UnityEngine;
using UnityEngine.UI;

public class DoorProgressBar : MonoBehaviour
{
    private Slider slider;
    public float fillspeed = 0.5f;

    private float targetprogress;

    void Awake()
    {
        slider = gameObject.GetComponent<Slider>();
    }
    // Start is called before the first frame update
    void Start()
    {
        incrementPogress(0.75f);
    }

    // Update is called once per frame
    void Update()
    {
        if (slider.value < targetprogress)
        {
            // The last step can pass the target by up to one frame's increment.
            slider.value += fillspeed * Time.deltaTime;
        }
    }

    public void incrementPogress(float progress)
    {
        // Adds to the current value, not the previous target, so a call mid-fill adds less. For
        // example, 0.2 plus 0.75 targets 0.95.
        targetprogress = slider.value + progress;
    }
}
