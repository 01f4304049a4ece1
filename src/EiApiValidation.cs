/*
 * On Start, posts the Login, Senha and Voucher fields as a form to a remote endpoint. A coroutine
 * then prints either the response body or the error text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EiApiValidation : MonoBehaviour
{
    public string Login;
    public string Senha;
    public string Voucher;

    void Start()
    {
        var form = new WWWForm();
        form.AddField("vLogin", Login);
        form.AddField("vSenha", Senha);
        form.AddField("vVoucher", Voucher);

        var w = new WWW("https://vouchers.school-portal.example/vouchers/api/verificaVoucher", form);

        StartCoroutine(AuthenticateVoucher(w));
    }


    void Update()
    {

    }


    IEnumerator AuthenticateVoucher(WWW w)
    {
        // Yielding the WWW suspends the coroutine until the request finishes, successfully or not.
        yield return w;
        if (w.error == null)
        {
            print("retorno sem erro");
            print(w.text);
        }
        else
        {
            print("retorno com erro");
            print(w.error);
        }
    }

}
