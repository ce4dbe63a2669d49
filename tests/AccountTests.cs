/*
 * Checks that CAccountManager grants nothing right after Init. One frame later it grants all five
 * permissions, together the value 31, and a combined flag counts as held, while the user stays
 * unvalidated.
 */
using Xunit;
using Permissions = CAccountManager.EnumPermissions;

public class AccountTests : PlayerRun
{
	[Fact]
	public void StartGrantsAllFivePermissionsAndNoValidation()
	{
		UnityEngine.Player.Start(string.Empty);
		CAccountManager.Init();
		Assert.False(CAccountManager.HasPermission(Permissions.HD));

		Run("frames 1");

		foreach (Permissions p in new[] { Permissions.HD, Permissions.THREED, Permissions.AR, Permissions.SBS, Permissions.VIDCAPTURE })
			Assert.True(CAccountManager.HasPermission(p));
		Assert.Equal((Permissions)31, CAccountManager.GetPermissions());
		Assert.True(CAccountManager.HasPermission(Permissions.THREED | Permissions.AR));
		Assert.False(CAccountManager.UserValidated());
		Run("quit");
	}
}
