using Common.Managers;
using System.Collections.Generic;
using UnityEngine;

public static class Misc
{
    /// <summary>
    /// A random element, or the default value of T when there is none.
    /// </summary>
    public static T Random<T>(IList<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static string GetPartNameFromTranslations(Part part)
    {
        return GetCustomNameFromTranslations(part.Name);
    }

    /// <summary>
    /// The translation of a name, the name itself when there is none. "Brake Disc" is looked up
    /// under "names.brake disc".
    /// </summary>
    public static string GetCustomNameFromTranslations(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        return Manager.Get<TranslationsManager>().GetText("names." + name.ToLower(), name);
    }

    /// <summary>
    /// "m:ss", so 75.9 seconds reads "1:15". Negative times read "0:00".
    /// </summary>
    public static string TimeToString(float seconds)
    {
        int total = Mathf.Max(0, (int)seconds);
        return (total / 60) + ":" + (total % 60).ToString("00");
    }

    /// <summary>
    /// Every material of the car that is the variation's materialToChange gets the variation's
    /// colour, and its texture if it has one. The renderers get their own copies of the materials,
    /// so the car prefab keeps its look.
    /// </summary>
    public static void ApplyColorToCar(GameObject car, CarColorVariation variation)
    {
        if (variation == null || variation.materialToChange == null)
        {
            return;
        }

        foreach (Renderer renderer in car.GetComponentsInChildren<Renderer>(true))
        {
            Material[] shared = renderer.sharedMaterials;
            Material[] own = null;

            for (int i = 0; i < shared.Length; i++)
            {
                // The car's parts hold their own instances of the material by now ("X (Instance)").
                if (shared[i] != variation.materialToChange && shared[i].name != variation.materialToChange.name + " (Instance)")
                {
                    continue;
                }
                if (own == null)
                {
                    own = renderer.materials;
                }
                own[i].color = variation.color;
                if (variation.textureToChange != null)
                {
                    own[i].mainTexture = variation.textureToChange;
                }
            }
        }
    }
}
