/*
 * Holds the race settings chosen in menus in one Unity component that persists across scenes and
 * that other code reads through Instance. Menu code writes settings through SetParameter with
 * fixed label strings, or through SetDistance, SetRelais and the boolean setters for typed or
 * toggled values. Listeners learn of a mode change through OnCourseModeSelected. The Distance
 * getter prefers a typed custom distance over a preset one, so the two distance setters interact.
 */
using System;
using UnityEngine;

public class CourseParameters : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake, and used by other code as the shared access point.
    /// </summary>
    public static CourseParameters Instance;
    private int distance = 0000;
    /// <summary>
    /// Zero means no custom distance; any other value overrides the preset distance in Distance.
    /// </summary>
    private int customDistance = 0000;
    /// <summary>
    /// Keeps the last clamped custom distance even after SetDistance("") clears customDistance;
    /// GetCustomDistanceSaved returns it.
    /// </summary>
    private int customDistanceSaved = 0000;
    private int duration = 000;
    private CourseMode mode;
    private int rowersAmount = 0;
    private bool noRowerMode;
    private int relais = 0;
    private bool rameEn5eMode;
    private bool highQuality = true;

    public int ErgsConnected;

    public class EventArgsOnCourseModeSelected : EventArgs
    {
        public CourseMode courseMode;
    }

    public event EventHandler<EventArgsOnCourseModeSelected> OnCourseModeSelected;

    /// <summary>
    /// Example: after SetParameter("2000m") and SetDistance("1200") this returns 1200; after
    /// SetDistance("") it returns 2000 again.
    /// </summary>
    public int Distance
    {
        get
        {
            if (customDistance == 0)
            {
                return distance;
            } else
            {
                return customDistance;
            }
        }
    }
    public int Duration
    {
        get
        {
            return duration;
        }
    }
    public int RowersAmount
    {
        get
        {
            return rowersAmount;
        }
    }
    public CourseMode Mode
    {
        get
        {
            return mode;
        }
    }
    public bool NoRowerMode
    {
        get
        {
            return noRowerMode;
        }
    }
    public bool HighQuality
    {
        get
        {
            return highQuality;
        }
    }
    public int Relais
    {
        get
        {
            return relais;
        }
    }
    public bool RameEn5e
    {
        get
        {
            return rameEn5eMode;
        }
    }

    private void Awake()
    {
        // The first instance claims Instance and any later one destroys its GameObject;
        // DontDestroyOnLoad keeps the object across scene loads.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void SetParameter(string parameter)
    {
        // Unmatched strings leave every field unchanged, so labels must match these literals
        // exactly, including case, accents and the quote characters in the durations.
        switch (parameter)
        {
            case "100m":
                distance = 100;
                break;
            case "300m":
                distance = 300;
                break;
            case "1000m":
                distance = 1000;
                break;
            case "1500m":
                distance = 1500;
                break;
            case "2000m":
                distance = 2000;
                break;
            case "2024m":
                distance = 2024;
                break;
            case "Relais":
                // The field is set before the event fires, so a handler reading Mode already sees
                // the new value; only the three mode cases raise the event.
                mode = CourseMode.Relais;
                OnCourseModeSelected?.Invoke(this, new EventArgsOnCourseModeSelected { courseMode = CourseMode.Relais });
                break;
            case "Distance":
                mode = CourseMode.Distance;
                OnCourseModeSelected?.Invoke(this, new EventArgsOnCourseModeSelected { courseMode = CourseMode.Distance });
                break;
            case "Temps":
                mode = CourseMode.Temps;
                OnCourseModeSelected?.Invoke(this, new EventArgsOnCourseModeSelected { courseMode = CourseMode.Temps });
                break;
            // Durations are stored in seconds as minutes times 60 plus seconds, so 1'30" gives 90.
            case "0'30\"":
                duration = 30;
                break;
            case "1'00\"":
                duration = 60;
                break;
            case "1'30\"":
                duration = 90;
                break;
            case "2'00\"":
                duration = 120;
                break;
            case "5'00\"":
                duration = 300;
                break;
            case "10'00\"":
                duration = 600;
                break;
            case "1":
                rowersAmount = 1;
                break;
            case "2":
                rowersAmount = 2;
                break;
            case "3":
                rowersAmount = 3;
                break;
            case "4":
                rowersAmount = 4;
                break;
            case "5":
                rowersAmount = 5;
                break;
            case "6":
                rowersAmount = 6;
                break;
            case "7":
                rowersAmount = 7;
                break;
            case "8":
                rowersAmount = 8;
                break;
            case "9":
                rowersAmount = 9;
                break;
            case "10":
                rowersAmount = 10;
                break;
            case "Elevés":
                highQuality = true;
                break;
            case "Bas":
                highQuality = false;
                break;
        }
    }

    public void SetNoRowerMode(bool value)
    {
        noRowerMode = value;
    }
    public void SetRameEn5e(bool value)
    {
        Debug.Log("Rame en 5e set to : " + value.ToString());
        rameEn5eMode = value;
    }
    public void SetRelais(string s)
    {
        // Raises values below 50 to 50 ("30" gives 50, "80" stays 80) with no upper bound;
        // int.Parse throws FormatException on empty or non-numeric text.
        relais = (int.Parse(s) < 50 ? 50 : int.Parse(s));
    }
    public void SetDistance(string s)
    {
        Debug.Log("set customdistance with : "+s);
        // Empty text resets customDistance to 0 so Distance falls back to the preset, while
        // customDistanceSaved keeps its value.
        if (s != "")
        {
            // Clamps to 100..6000: "50" gives 100, "7000" gives 6000, "1200" stays 1200;
            // non-numeric text makes int.Parse throw before any field changes.
            customDistance = (int.Parse(s) > 6000 ? 6000 : (int.Parse(s) < 100 ? 100 : int.Parse(s)));
            customDistanceSaved = customDistance;
        } else
        {
            customDistance = 0;
        }
    }
    public int GetCustomDistanceSaved()
    {
        return customDistanceSaved;
    }

    private void Update()
    {
        // Logs relais and customDistance each time K is pressed.
        if (Input.GetKeyDown(KeyCode.K))
        {
            Debug.LogFormat("Relais : {0} | Customdistance : {1}", relais, customDistance);
        }
    }
}
