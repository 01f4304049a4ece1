/*
 * Checks a voucher code against a remote API and reports the result through callbacks.
 * ValidateVoucher and ValidateVoucherForLogin send the same form and differ only in which
 * coroutine reads the reply. Each coroutine looks for error codes and a "validade" date in the
 * reply text, and when that date has not passed it stores the voucher through LocalSaveController
 * before raising OnVoucherValidated. The login flow maps code 004 to OnVoucherValidated rather
 * than OnVoucherAlreadyUsed, does not save the expiration date and raises no callback on a request
 * error.
 */
using UnityEngine;
using System.Collections;

public class DatabaseVoucher : MonoBehaviour {


    public string			USER = "YOUR_API_USER";
    public string			PASS = "YOUR_API_PASSWORD";


    

    public int				Voucher			{get;set;}
    public string			VoucherText		{get;set;}

	public System.Action	OnValidationError	{get;set;}
	public System.Action	OnVoucherValidated	{get;set;}
    public System.Action	OnVoucherIncorrect	{get;set;}
	public System.Action	OnVoucherExpired	{get;set;}
    public System.Action	OnVoucherAlreadyUsed	{get;set;}

	
	/// <summary>
	/// VoucherText is stored first because the coroutine later saves it locally once the voucher is
	/// accepted.
	/// </summary>
	public void ValidateVoucher(string voucherText)
	{
        VoucherText = voucherText;

		print("Validating: " + VoucherText);

        WWWForm form = new WWWForm();
        form.AddField("vLogin", USER);
        form.AddField("vSenha", PASS);
        form.AddField("vVoucher", VoucherText);

        WWW w = new WWW("https://learning.example/vouchers/api/verificaVoucher", form);


        StartCoroutine(AuthenticateVoucher(w));
	}

    /// <summary>
    /// The request is identical to ValidateVoucher; only the coroutine that interprets the reply is
    /// different.
    /// </summary>
    public void ValidateVoucherForLogin(string voucherText)
    {
        VoucherText = voucherText;

        print("Validating: " + VoucherText);

        WWWForm form = new WWWForm();
        form.AddField("vLogin", USER);
        form.AddField("vSenha", PASS);
        form.AddField("vVoucher", VoucherText);

        WWW w = new WWW("https://learning.example/vouchers/api/verificaVoucher", form);

        StartCoroutine(AuthenticateVoucherForLogin(w));
    }

    IEnumerator AuthenticateVoucher(WWW w)
	{
		yield return w;

		if(w.error == null)
		{
			print(w.text);

			// These checks are separate ifs, not else-ifs, so a reply containing several markers
			// raises each matching callback in turn.
			if(w.text.Contains("erro") && w.text.Contains("003"))
			{
				print ("Voucher incorreto! Verifique seu voucher e digite novamente.");

                if(OnVoucherIncorrect != null) OnVoucherIncorrect();
			}


			if(w.text.Contains("erro") && w.text.Contains("004"))
			{
				print ("Este voucher já foi utilizado! Insira outro voucher.");

				if(OnVoucherAlreadyUsed != null)	OnVoucherAlreadyUsed();
			}


			if(w.text.Contains("erro") && w.text.Contains("005"))
			{
                print ("Este voucher expirou! \n Entre em contato com a sua escola pois este voucher não está disponível.");

				if(OnVoucherExpired != null)	OnVoucherExpired();
			}


			if(w.text.Contains("validade"))
			{
				print ("Voucher correto! Verificando data de expiração... ");

				// The date is taken as whatever follows the first ':'. For {"validade":"Y-M-D"},
				// Split gives "Y-M-D"}, and the trims strip the leading quote, then the brace,
				// then the trailing quote. A reply with another ':' before the date, or a missing
				// field, would break the parse.
				string date = w.text.Split(':')[1];
				date = date.TrimStart('"').TrimEnd('}').TrimEnd('"');
				print(date);

				// int.Parse throws on any non-numeric part, and the DateTime constructor throws on
				// an impossible month or day; either stops the coroutine with no callback.
				int year 	= int.Parse(date.Split('-')[0].Trim());
				int month 	= int.Parse(date.Split('-')[1].Trim());
				int day 	= int.Parse(date.Split('-')[2].Trim());

				System.DateTime databaseDateTime = new System.DateTime(year,month,day);

				// databaseDateTime is midnight at the start of the expiry day, and Now includes
				// the time of day, so any moment on that day already compares later and counts as
				// expired.
				if(System.DateTime.Compare(System.DateTime.Now,databaseDateTime) <=0)
				{
                    print(System.DateTime.Now.ToShortDateString() + " é antes do que " + databaseDateTime.ToShortDateString());
                    print("Voucher autenticado! Tudo pronto para acessar o app.");

                    // The voucher, its expiration date and an access flag are saved before the
                    // callback, so a handler reading them finds the new values.
                    LocalSaveController.SaveValue("VoucherSaved", VoucherText);
                    LocalSaveController.SaveValue("VoucherExpirationDate", date);
                    LocalSaveController.SaveValue("VoucherAccessGranted", "true");

                    if (OnVoucherValidated != null) OnVoucherValidated();
				}
				else
				{
                    print(System.DateTime.Now.ToShortDateString() + " passou da validade que é " + databaseDateTime.ToShortDateString());
                    print("Este voucher expirou! \n Entre em contato com a sua escola pois este voucher não está disponível.");

                    if (OnVoucherExpired != null) OnVoucherExpired();
                }

			}
		}
		else
		{
            print("ERROR: " + w.error + "\n");
            // Only transport failures reach this branch; an error code in the reply text is
            // handled above.
            if (OnValidationError != null) OnValidationError();
        }
	}

    IEnumerator AuthenticateVoucherForLogin(WWW w)
    {
        yield return w;

        if (w.error == null)
        {
            print(w.text);

            // As in AuthenticateVoucher, these are independent checks, and more than one can fire
            // for a single reply.
            if (w.text.Contains("erro") && w.text.Contains("003"))
            {
                print("Voucher incorreto! Verifique seu voucher e digite novamente.");

                if (OnVoucherIncorrect != null) OnVoucherIncorrect();
            }


            if (w.text.Contains("erro") && w.text.Contains("005"))
            {
                print("Este voucher expirou! \n Entre em contato com a sua escola pois este voucher não está disponível.");

                if (OnVoucherExpired != null) OnVoucherExpired();
            }

            // Here code 004 counts as success and raises OnVoucherValidated without touching local
            // storage.
            if (w.text.Contains("erro") && w.text.Contains("004"))
            {
                print("Voucher correto!");

                if (OnVoucherValidated != null) OnVoucherValidated();
            }


            if (w.text.Contains("validade"))
            {
                print("Voucher correto! Verificando data de expiração... ");

                // The date is parsed the same way as in AuthenticateVoucher and fails the same way
                // on an unexpected format.
                string date = w.text.Split(':')[1];
                date = date.TrimStart('"').TrimEnd('}').TrimEnd('"');
                print(date);

                int year = int.Parse(date.Split('-')[0].Trim());
                int month = int.Parse(date.Split('-')[1].Trim());
                int day = int.Parse(date.Split('-')[2].Trim());

                System.DateTime databaseDateTime = new System.DateTime(year, month, day);

                if (System.DateTime.Compare(System.DateTime.Now, databaseDateTime) <= 0)
                {
                    print(System.DateTime.Now.ToShortDateString() + " é antes do que " + databaseDateTime.ToShortDateString());
                    print("Voucher autenticado! Tudo pronto para acessar o app.");

                    // Unlike the non-login flow, the expiration date is not saved here.
                    LocalSaveController.SaveValue("VoucherSaved", VoucherText);
                    LocalSaveController.SaveValue("VoucherAccessGranted", "true");

                    if (OnVoucherValidated != null) OnVoucherValidated();
                }
                else
                {
                    print(System.DateTime.Now.ToShortDateString() + " passou da validade que é " + databaseDateTime.ToShortDateString());
                    print("Este voucher expirou! \n Entre em contato com a sua escola pois este voucher não está disponível.");

                    if (OnVoucherExpired != null) OnVoucherExpired();
                }

            }
        }
        else
        {
            // No callback fires on a request error in this flow, so callers waiting on one hear
            // nothing.
            print("ERROR: " + w.error + "\n");
            
        }
    }
}
