/*
 * Gives the login scene's register form an empty field, a too-short password or a confirmation
 * that differs only in case, and checks that each opens its own dialog without adding a player on
 * the server.
 */
using UnityEngine;
using Xunit;

public class RegisterFormTests : GameTest
{
	// The form's own checks open the dialog with their key and send nothing.
	[Theory]
	[InlineData("", "secret", "secret", "Popup_Register_EmptyField")]
	[InlineData("racer", "abc", "abc", "Popup_Register_PassTooShort")]
	[InlineData("racer", "secret", "Secret", "Popup_Register_ConfirmPass")]
	public void RefusesBadFieldsLocally(string account, string pass, string confirm, string key)
	{
		RegisterForm form = Levels.BuildLogin().GetComponentInChildren<RegisterForm>();
		form.m_accountInput.text = account;
		form.m_passInput.text = pass;
		form.m_confirmPassInput.text = confirm;
		// The server's player count before the click; if the same count comes back afterwards, no
		// registration reached the server.
		int players = Server.Players.Count;

		form.SendMessage("OnRegisterClick");
		Frames(10);

		Assert.Equal(Lobby.Reads(key), Dialog().localPool.GetLabel("dialog_content").text);
		Assert.Equal(players, Server.Players.Count);
	}
}
