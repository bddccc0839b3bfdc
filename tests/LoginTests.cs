/*
 * Drives the login scene through a Session's scripted commands and checks the shown text. Typed or
 * remembered credentials are refused without loading main_menu, and the exit button quits.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LoginTests
	{
		[Fact]
		public void TheGateRefusesAndClearsThePassword()
		{
			using (Session game = new Session())
			{
				string shown = game.Do("load login", "type Login player", "type Password secret", "click LoginButton", "wait 1", "texts");
				Assert.Contains("Incorrect: Incorrect login or password", shown);
				// After the refusal the Password field must read empty; carriage returns are
				// stripped first so the check holds on either line ending.
				Assert.Contains("Password: \n", shown.Replace("\r", ""));
				Assert.DoesNotContain("Loaded scene main_menu", shown);
			}
		}

		[Fact]
		public void RememberedCredentialsDoNotPassTheGate()
		{
			using (Session game = new Session("Remember", "1"))
			{
				PlayerPrefs.SetString("Login", "player");
				PlayerPrefs.SetString("Password", "secret");
				string shown = game.Do("load login", "click LoginButton", "wait 1", "texts");
				Assert.Contains("Incorrect: Incorrect login or password", shown);
				Assert.DoesNotContain("Loaded scene main_menu", shown);
			}
		}

		[Fact]
		public void ExitQuits()
		{
			using (Session game = new Session())
				Assert.Contains("Application quit", game.Do("load login", "click ExitButton"));
		}
	}
}
