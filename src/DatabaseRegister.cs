/*
 * Sends registration data as a form POST to a register endpoint and prints the reply text and
 * error. Callers fill every property before calling StartRegister. The coroutine only logs the
 * outcome and raises no callback.
 */
using UnityEngine;
using System.Collections;

public class DatabaseRegister : MonoBehaviour {

    public string Nome { get; set; }
    public string DataNascimento { get; set; }
    public string Genero { get; set; }
    public string Telefone { get; set; }
    public string Escola { get; set; }
    public string Email { get; set; }
    public string Senha { get; set; }
    public string Voucher { get; set; }
    public int Foto { get; set; }

    public System.Action OnVoucherValidated { get; set; }

    public void StartRegister()
    {
        WWWForm form = new WWWForm();
        
        form.AddField("Nome", Nome);
        form.AddField("DataNascimento", DataNascimento);
        form.AddField("Genero", Genero);
        form.AddField("Telefone", Telefone);
        form.AddField("Escola", Escola);
        form.AddField("Email", Email);
        form.AddField("Senha", Senha);
        form.AddField("Voucher", Voucher);
        // Foto is an int, so it goes through the AddField overload that takes an int.
        form.AddField("Foto", Foto);

        WWW w = new WWW("https://learning.example/games/register.php", form);

        StartCoroutine(RegisterFunction(w));
    }

    IEnumerator RegisterFunction(WWW w)
    {
        // Execution resumes here only after the request completes, successfully or not.
        yield return w;

        print("Text: " + w.text);
        print("Error: " + w.error);
    }
}
