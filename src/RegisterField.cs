/*
 * Wraps a registration InputField with validation and completion feedback. When editing ends,
 * ValidateField returns either the text, possibly zero-padded, or an empty string that clears the
 * field. A valid value plays the check-mark and colour tweens, sets FieldCompleted and fires
 * OnFieldCompleted. Selecting the field undoes that state, fires OnFieldReseted if the field had
 * been completed, and hides the placeholder until focus leaves.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class RegisterField : MonoBehaviour, ISelectHandler
{
    public enum FieldValidationType { None, Day, Month, Year, DDD, Telephone, Email, Password }

    public InputField Field;
    public FieldValidationType FieldValidation;
    public bool ObligatoryField;

    public PotaTween CheckMarkAnimation;
    public PotaTween TextColorAnimation;

    public UnityEvent OnFieldSelected;

    public string Text { get { return Field.text; } }
    /// <summary>
    /// Placeholder text saved on select, so it can be restored on end edit or deselect.
    /// </summary>
    public string PlaceholderText { get; set; }
    public bool FieldCompleted { get; set; }
    public Action OnFieldCompleted { get; set; }
    public Action OnFieldReseted { get; set; }

    void Start()
    {
        FieldCompleted = false;
        Field.onEndEdit.AddListener((string text) => // Event is called on focus loss too, so I didn't need to call it on OnDeselect
        {
            Field.text = ValidateField(text);
            Field.placeholder.GetComponent<Text>().text = PlaceholderText;
        });
    }

    public void OnSelect(BaseEventData data)
    {
        if (OnFieldSelected != null)
            OnFieldSelected.Invoke();
        if (FieldCompleted && OnFieldReseted != null)
            OnFieldReseted.Invoke();
        // This must be read before the placeholder is cleared below; otherwise the saved text
        // would be empty.
        PlaceholderText = Field.placeholder.GetComponent<Text>().text;
        Field.placeholder.GetComponent<Text>().text = string.Empty;
        CheckMarkAnimation.InitialState();
        TextColorAnimation.InitialState();
        FieldCompleted = false;
    }

    public void OnDeselect(BaseEventData data)
    {
        Field.placeholder.GetComponent<Text>().text = PlaceholderText;
    }

    private string ValidateField(string text)
    {
        // Empty input is rejected for every type, so None and Password only require some text.
        if (text.Length == 0)
            return string.Empty;

        if (FieldValidation == FieldValidationType.Day)
        {
            // Day accepts 1 to 31 without checking the month: "7" becomes "07", and "32" clears
            // the field.
            if (int.Parse(text) <= 0 || int.Parse(text) > 31)
                return string.Empty;
            if (text.Length == 1)
                text = "0" + text;
        }

        if (FieldValidation == FieldValidationType.Month)
        {
            if (int.Parse(text) <= 0 || int.Parse(text) > 12)
                return string.Empty;
            if (text.Length == 1)
                text = "0" + text;
        }

        if (FieldValidation == FieldValidationType.Year)
        {
            // Only the length is checked, so any four or more characters pass.
            if (text.Length < 4)
                return string.Empty;
        }

        if (FieldValidation == FieldValidationType.DDD)
        {
            if (text.Length < 2)
                return string.Empty;
            // Needs at least two characters and a value of at least 11: "10" is cleared and "11"
            // passes.
            if (int.Parse(text) < 11)
                return string.Empty;
        }

        if (FieldValidation == FieldValidationType.Telephone)
        {
            if (text.Length < 8)
                return string.Empty;
        }

        if (FieldValidation == FieldValidationType.Email)
        {
            if (text.Contains("@"))
            {
                var email_user = text.Split('@')[0];
                var email_dom = text.Split('@')[1];

                if (email_user.Length == 0)
                    return string.Empty;
                if (!email_dom.Contains("."))
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        // Reached only when no check above has returned early.
        CheckMarkAnimation.Play();
        TextColorAnimation.Play();
        FieldCompleted = true;

        if (OnFieldCompleted != null)
            OnFieldCompleted.Invoke();

        return text;
    }
}
