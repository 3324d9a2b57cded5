/*
 * Checks CourseParameters as the menu arguments set it: its values and mode event, the bounds of
 * the relay and distance fields, the K key's log line, and that one instance outlives a scene
 * reload.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CourseParametersTests
{
    [Fact]
    public void MenuButtonsSetTheRaceAndOneInstanceLivesAcrossScenes()
    {
        Menu.Show(Menu.Rows, "--no-rower", "2000m", "1'30\"", "7", "Bas");
        CourseParameters parameters = CourseParameters.Instance;
        CourseMode selected = CourseMode.Relais;
        parameters.OnCourseModeSelected += (sender, e) => selected = e.courseMode;
        parameters.SetParameter("Temps");
        // 1'30" becomes a Duration of 90 seconds and "Bas" turns HighQuality off; selected starts
        // at Relais, so Temps shows the event fired.
        Assert.Equal((2000, CourseMode.Temps, CourseMode.Temps, 90, 7), (parameters.Distance, parameters.Mode, selected, parameters.Duration, parameters.RowersAmount));
        Assert.Equal((false, true), (parameters.HighQuality, parameters.NoRowerMode));

        SceneManager.LoadScene("Menu");
        Engine.Frame(0);
        Assert.Same(parameters, CourseParameters.Instance);
    }

    [Fact]
    public void RelaisAndDistanceFieldsKeepTheirBoundsAndKLogsThem()
    {
        Menu.Show(Menu.Rows, "300m");
        CourseParameters parameters = CourseParameters.Instance;
        parameters.SetRelais("20");
        parameters.SetDistance("50");
        Assert.Equal((50, 100), (parameters.Relais, parameters.Distance));
        parameters.SetDistance("9000");
        parameters.SetDistance("");
        // Entries below the bounds rise to 50 and 100; 9000 is saved as 6000, and an empty entry
        // brings back the 300 m passed to the menu.
        Assert.Equal((300, 6000), (parameters.Distance, parameters.GetCustomDistanceSaved()));

        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Input.Press(KeyCode.K);
        Engine.Frame(0);
        Engine.Frame(0);
        Assert.Equal("Relais : 50 | Customdistance : 0\n", log.ToString());
    }
}
