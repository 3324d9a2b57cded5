/*
 * Binds one table row to its DataResult: Awake hooks input field i, for i from 0 to 9, to parse
 * its finished text into the matching Data member, and ShowData copies Data back the same way.
 * Names are registered in TeamsManager by first name and CustomOrder, so a change of name or team
 * removes the old entry before SetTeam adds the new one.
 */
using System;
using TMPro;
using UnityEngine;

public class InputResult : MonoBehaviour
{
    public int Id;
    public int CustomOrder;
    public DataResult Data = new DataResult();

    private TMP_InputField[] inputFields;

    private void Awake()
    {
        //One field a column, in DataResult's order
        inputFields = GetComponentsInChildren<TMP_InputField>(true);
        inputFields[0].onEndEdit.AddListener(value =>
        {
            // RemoveName gets the name still held, so it must run before the overwrite; load true
            // then keeps SetTeam from removing again while it re-adds the new name under the same
            // team.
            TeamsManager.Instance.RemoveName(Data.FirstName, CustomOrder);
            Data.FirstName = value;
            SetTeam(Data.Team, true, false);
        });
        inputFields[1].onEndEdit.AddListener(value => Data.LastName = value);
        // A failed parse still sets Gender to its default, and a number with no named value parses
        // too, which is why validation checks Enum.IsDefined.
        inputFields[2].onEndEdit.AddListener(value => Enum.TryParse(value, out Data.Gender));
        inputFields[3].onEndEdit.AddListener(value => int.TryParse(value, out Data.Birthyear));
        inputFields[4].onEndEdit.AddListener(value => Data.School = value);
        inputFields[5].onEndEdit.AddListener(value => Data.Class = value);
        inputFields[6].onEndEdit.AddListener(value => Data.Club = value);
        inputFields[7].onEndEdit.AddListener(value => int.TryParse(value, out Data.Distance));
        inputFields[8].onEndEdit.AddListener(value => int.TryParse(value, out Data.Time));
        // Non-numeric text means team 0, no team, and the typed text is left as it is.
        inputFields[9].onEndEdit.AddListener(value => SetTeam(int.TryParse(value, out int team) ? team : 0, false, true));
    }

    public void ShowData()
    {
        string[] values = { Data.FirstName, Data.LastName, Data.Gender.ToString(), Data.Birthyear.ToString(), Data.School, Data.Class, Data.Club, Data.Distance.ToString(), Data.Time.ToString(), Data.Team.ToString() };
        for (int i = 0; i < inputFields.Length; i++)
        {
            inputFields[i].text = values[i];
        }
    }

    public bool InputFieldValidation()
    {
        // A Birthyear of 0, which a failed parse leaves, fails the row; Club, Distance, Time and
        // Team are not checked.
        return !string.IsNullOrEmpty(Data.FirstName) && !string.IsNullOrEmpty(Data.LastName) && Enum.IsDefined(Data.Gender)
            && Data.Birthyear > 0 && !string.IsNullOrEmpty(Data.School) && !string.IsNullOrEmpty(Data.Class);
    }

    //load: read from a file, in no team yet; fromTeamField: called by the team field
    public void SetTeam(int team, bool load, bool fromTeamField)
    {
        if (!load)
        {
            TeamsManager.Instance.RemoveName(Data.FirstName, CustomOrder);
        }
        Data.Team = team;
        if (!fromTeamField)
        {
            inputFields[9].text = team.ToString();
        }
        if (team != 0)
        {
            TeamsManager.Instance.AddName(team, Data.FirstName, CustomOrder);
        }
    }
}
