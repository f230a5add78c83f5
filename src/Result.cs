/// <summary>
/// A result of an adventure choice: Key is the kind ("learn", "break", "destroy", ...), Value its
/// argument (a technology abbreviation, a word, "rand", an amount).
/// </summary>
[System.Serializable]
public class Result
{
	public string Key;
	public string Value;

	public Result()
	{
	}

	public Result(string key, string value)
	{
		Key = key;
		Value = value;
	}
}
