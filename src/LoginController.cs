/*
 * Login screen. It optionally restores remembered credentials and checks them against a web
 * endpoint in a coroutine. If that endpoint cannot be reached, it compares the entry against
 * locally remembered values. Success saves or clears the remember choice and loads the configured
 * scene; failure clears the password and shows the error text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginController : MonoBehaviour
{
    [SerializeField] private InputField Login;
    [SerializeField] private InputField Password;
    [SerializeField] private Toggle Remember;
    [SerializeField] private string sceneNameToLoad;
    [SerializeField] private Text Incorrect;
    Coroutine Checking;

    private void Start()
    {
        // Saved login and password are only read back when the remember flag is 1.
        if (PlayerPrefs.GetInt("Remember", 0) == 1)
        {
            Remember.isOn = true;
            if (PlayerPrefs.HasKey("Login"))
                Login.text = PlayerPrefs.GetString("Login");
            if (PlayerPrefs.HasKey("Password"))
                Password.text = PlayerPrefs.GetString("Password");
        }
    }

    IEnumerator Check(string login, string password)
    {
        string url = @"https://store.example/index.php?route=api/product";
        WWW checkConnection = new WWW(url); // Проверка соединения с сайтом
        yield return checkConnection;
        // When the site is unreachable, login succeeds only if remembering was on and both fields
        // match the saved strings.
        if (checkConnection.error != null)
        {
            if (PlayerPrefs.GetInt("Remember", 0) == 1)
            {
                if (Login.text == PlayerPrefs.GetString("Login") && Password.text == PlayerPrefs.GetString("Password"))
                    Positive();
                else
                    Negative();
            }
            else
                Negative();
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("email", login);
        form.AddField("password", password);
        form.AddField("product_id", "52");
        WWW www = new WWW(url, form);
        yield return www;

        // Success is judged solely by the response text having at least four characters with 'm'
        // as the fourth.
        if (www.text != null && www.text.Length > 3 && www.text.ToCharArray()[3] == 'm')
            Positive();
        else
            Negative();
    }

    public void OnLoginPressed()
    {
        // Stops an earlier check still in progress, so only the latest press can trigger Positive
        // or Negative.
        if (Checking != null)
            StopCoroutine(Checking);
        Checking = StartCoroutine(Check(Login.text, Password.text));
    }

    private void Positive()
    {
        Incorrect.gameObject.SetActive(false);
        if (Remember.isOn)
        {
            PlayerPrefs.SetString("Login", Login.text);
            PlayerPrefs.SetString("Password", Password.text);
            PlayerPrefs.SetInt("Remember", 1);
        }
        else
            PlayerPrefs.SetInt("Remember", 0);
        SceneManager.LoadSceneAsync(sceneNameToLoad);
    }

    private void Negative()
    {
        Password.text = string.Empty;
        Incorrect.gameObject.SetActive(true);
    }

    public void OnExitPressed()
    {
        Application.Quit();
    }
}
