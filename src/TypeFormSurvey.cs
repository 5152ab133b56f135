/// <summary>
/// Describes one survey: a long id, a URL, a hash and a name, plus reward-point and token counts
/// for completion. Every member is a plain get/set pair over a private field; the ints and id
/// default to 0 and the strings to null.
/// </summary>
public class TypeFormSurvey
{
	private long				id;
	private string				url;
	private string				hash;
	private	string				name;
	private	int					completeRewardPoints;
	private int					completeTokens;

	public TypeFormSurvey(){}

	public string Hash 
	{
		get 					{ return hash; }
		set 					{ hash = value; }
	}

	public long Id 
	{
		get 					{ return id; }
		set 					{ id = value; }
	}

	public string Name 
	{
		get 					{ return name; }
		set 					{ name = value; }
	}

	public int CompleteRewardPoints 
	{
		get						{ return completeRewardPoints; }
		set						{ completeRewardPoints = value; }
	}

	public int CompleteTokens 
	{
		get						{ return completeTokens; }
		set						{ completeTokens = value; }
	}

	public string Url 
	{
		get						{ return url; }
		set						{ url = value; }
	}
}
