/// <summary>
/// One story row. It holds background and effect names and takes left, right and speaker as long
/// ids. Entry and exit each have a direction and a float speed. The row also holds text, integer
/// expression and mood values, and music and sound names.
/// </summary>
public class StoryData
{
	public long id;

	public string bg;

	public string sceneEffect;

	public long left;

	public long right;

	public long speaker;

	public string specailName;

	public string admissions;

	public int admissionDirection;

	public float admissionSpeed;

	public string exits;

	public int exitDirection;

	public float exitSpeed;

	public int textBg;

	public string text;

	public int expression;

	public int mood;

	public int dynamic;

	public string extraEffect;

	public int extraEffectType;

	public int otherExpression;

	public string music;

	public string sceneSound;

	public string charSound;
}
