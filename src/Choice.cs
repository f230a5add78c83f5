using System;
using System.Collections.Generic;

/// <summary>
/// One answer of an adventure: its text and the results applied when the player picks it.
/// </summary>
public class Choice
{
	public Choice()
	{
		ListResults = new List<Result>();
	}

	public String Text { get; set; }

	public List<Result> ListResults { get; set; }
}
