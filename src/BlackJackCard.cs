/// <summary>
/// Card built from a code string whose first character is the Kind and whose rest is the face. A
/// numeric face is its own Value, "A" gives 11 and any other text gives 10, and IsAce tests for 11.
/// </summary>
public class BlackJackCard
{
	private string code;

	public string Code {
		get {
			return code;
		}
	}

	public int Value {
		get {
			string faceString = code.Substring (1);
			int faceValue = 0;
			if (!int.TryParse (faceString, out faceValue)) {
				if (faceString == "A") {
					faceValue = 11;
				} else {
					faceValue = 10;
				}
			}
			return faceValue;
		}
	}

	public string Kind {
		get {
			return code [0].ToString ();
		}
	}

	public bool IsAce {
		get {
			return Value == 11;
		}
	}

	public BlackJackCard(){}

	public BlackJackCard(string code)
	{
		this.code = code;
	}
}
