/*
 * Builds the login scene: login and password fields, a remember toggle and a refusal text under a
 * canvas, then a LoginController given them as name and value pairs, whose handlers the login and
 * exit buttons call.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>The licence gate: login and password fields, a remember toggle, the refusal text, login and exit.</summary>
	public static class LoginScene
	{
		public static void Create()
		{
			Transform canvas = Obj("Canvas").transform;
			InputField login = Add<InputField>(Obj("Login", canvas));
			InputField password = Add<InputField>(Obj("Password", canvas));
			Toggle remember = Add<Toggle>(Obj("Remember", canvas));
			Text incorrect = Text("Incorrect", canvas, "Incorrect login or password");
			// The refusal text starts hidden.
			incorrect.gameObject.SetActive(false);
			LoginController controller = Add<LoginController>(Obj("LoginController"),
				"Login", login, "Password", password, "Remember", remember, "Incorrect", incorrect, "sceneNameToLoad", "main_menu");
			Button("LoginButton", canvas, controller.OnLoginPressed);
			Button("ExitButton", canvas, controller.OnExitPressed);
		}
	}
}
