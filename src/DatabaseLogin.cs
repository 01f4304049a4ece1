/*
 * Posts Email and an encrypted Senha to a login endpoint and sorts the text reply into callbacks.
 * On a valid login, a profile already saved under the same Email fires OnEmailAlreadySaved.
 * Otherwise the reply is split into Name, Gender, Photo and Voucher and OnLoginSuccesful fires.
 * Callers set Email, Senha and the callbacks before calling StartLogin.
 */
using UnityEngine;
using System.Collections;

public class DatabaseLogin : MonoBehaviour {

	public string Email		{get;set;}
	public string Senha		{get;set;}
	
	// AUXILIAR PARA NOME DO ALUNO, GENDER E FOTO DO ALUNO E VOUCHER
	public string Name		{get;set;}
	public string Gender	{get;set;}
	public string Photo		{get;set;}
	public string Voucher	{get;set;}


	public System.Action OnLoginSuccesful		{get;set;}
    public System.Action OnEmailAlreadySaved     { get; set; }

    public System.Action OnEmailInvalid         {get;set;}
	public System.Action OnPasswordInvalid		{get;set;}
	public System.Action OnValidationError		{get;set;}

	public void StartLogin()
	{
		// Senha is overwritten with the Security.Encrypt result, so afterwards the property holds
		// the transformed value, not what the caller set.
		Senha = Security.Encrypt(Senha);

		WWWForm form = new WWWForm();
		form.AddField("Email", Email);
		form.AddField("Senha", Senha);

        print("Login: " + Email);

        WWW w = new WWW("https://learning.example/games/login.php", form);		

		StartCoroutine(LoginFunction(w));
	}

	/// <summary>
	/// Yielding the WWW suspends the coroutine until the request finishes, so text and error are
	/// read only after that.
	/// </summary>
	IEnumerator LoginFunction(WWW w)
	{
		yield return w;

        print(w.text);
        print(w.error);

		if(w.text.Contains("Login valid!"))
		{
            if (LocalSaveController.ProfileAlreadySaved(Email))
            {
                if (OnEmailAlreadySaved != null) OnEmailAlreadySaved();
            }
            else
            {
                // The reply is treated as '/'-separated fields after the marker. For "Login
                // valid!/N/G/P/V", indices 1 to 4 give N, G, P and V; a reply with fewer than five
                // fields throws here.
                Name = w.text.Split('/')[1].Trim();
                Gender = w.text.Split('/')[2].Trim();
                Photo = w.text.Split('/')[3].Trim();
                Voucher = w.text.Split('/')[4].Trim();

                print(Name);
                print(Gender);
                print(Photo);
                print(Voucher);

                if (OnLoginSuccesful != null) OnLoginSuccesful();
            }

		}
		else if(w.text.Contains("Email invalid."))
		{
			if(OnEmailInvalid != null) OnEmailInvalid();
		}
		else if(w.text.Contains("Password invalid."))
		{
            if (OnPasswordInvalid != null) OnPasswordInvalid();
		}

		// This check stands apart from the text branches above, so it runs whichever of them
		// matched.
		if(w.error != null)
		{
            if (OnValidationError != null) OnValidationError();
		}
	}
}
