/*
 * Plain data record for an adventure: its id, text, type and choices, whose list the constructor
 * creates empty.
 */
using System;
using System.Collections.Generic;

public class Adventure
{
    public Adventure()
    {
        ListChoices = new List<Choice>();
    }

    public int Id { get; set; }

    public String Text { get; set; }

    public List<Choice> ListChoices { get; set; }

    public AdventureType Type { get; set; }
}
