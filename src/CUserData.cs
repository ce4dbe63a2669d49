/// <summary>
/// Plain holder for a user's id, name, email, school name and location, filled in constructor order
/// by CSettings.
/// </summary>
public class CUserData
{
	public string userid;

	public string name;

	public string email;

	public string schoolName;

	public string location;

	public CUserData(string pUserId, string pName, string pEmail, string pSchoolName, string pLocation)
	{
		userid = pUserId;
		name = pName;
		email = pEmail;
		schoolName = pSchoolName;
		location = pLocation;
	}
}
