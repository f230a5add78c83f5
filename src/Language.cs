/// <summary>
/// Same order as PopupOptions.Languages; the names are the text folders and the keys of the intro texts.
/// </summary>
public enum Language
{
	fr = 0,
	en = 1,
	ru = 2,
	de = 3,
	es = 4
}
