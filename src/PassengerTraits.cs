/*
 * String constants for each trait value, plus a Traits struct that holds one of each. GameDirector
 * passes these strings to SaySomething, where they pick speech-bubble icon children by name.
 */
using UnityEngine;

public class PassengerTraits
{
	public const string HAT_NONE = "hat_none";
	public const string HAT_YELLOW = "hat_yellow";
	public const string HAT_BLUE = "hat_blue";

	public const string HAIR_BLACK = "hair_black";
	public const string HAIR_BLONDE = "hair_blonde";

	public const string SHIRT_GREEN = "shirt_green";
	public const string SHIRT_PURPLE = "shirt_purple";

	public const string PANTS_ORANGE = "pants_orange";
	public const string PANTS_WHITE = "pants_white";

	public const string GENDER_FEMALE = "gender_female";
	public const string GENDER_MALE = "gender_male";

	public struct Traits
	{
		/// <summary>
		/// Each field holds one of the constants above, and that string must match an icon child's
		/// name to show.
		/// </summary>
		public string hat, hair, shirt, pants, gender;

		public Traits(string hat, string hair, string shirt, string pants, string gender)
		{
			this.hat = hat;
			this.hair = hair;
			this.shirt = shirt;
			this.pants = pants;
			this.gender = gender;
		}
	}
}
