using Common.Managers;
using GameUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, sets the Text beside it every frame: the translation of translationKey
/// (defaultText when there is none), passed through the visitors in order, then transformed.
/// </summary>
public class TranslateText : MonoBehaviour
{
    public enum TransformationMode
    {
        UNTOUCHED,
        FIRST_LETTER_UPPER,
    }

    public string translationKey;
    public string defaultText;
    public TransformationMode transformation;

    private readonly List<Func<string, string>> visitors = new List<Func<string, string>>();
    private Text label;

    private void Update()
    {
        Refresh();
    }

    public void AddVisitor(Func<string, string> visitor)
    {
        visitors.Add(visitor);
    }

    public void ClearVisitors()
    {
        visitors.Clear();
    }

    public void ForceRefresh()
    {
        Refresh();
    }

    private void Refresh()
    {
        // With neither a key nor a default text there is nothing to translate: the label keeps
        // what it shows, also when a script writes it.
        if (string.IsNullOrEmpty(translationKey) && string.IsNullOrEmpty(defaultText))
        {
            return;
        }

        string text = defaultText ?? string.Empty;
        if (!string.IsNullOrEmpty(translationKey))
        {
            text = Manager.Get<TranslationsManager>().GetText(translationKey, text);
        }
        foreach (var visitor in visitors)
        {
            text = visitor(text);
        }
        if (transformation == TransformationMode.FIRST_LETTER_UPPER)
        {
            text = StringTransformations.FirstLetterUpper(text);
        }
        GetLabel().text = text;
    }

    private Text GetLabel()
    {
        if (label == null)
        {
            label = GetComponent<Text>();
        }
        return label;
    }
}
