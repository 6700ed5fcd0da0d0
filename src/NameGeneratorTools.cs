/*
 * Random player names built from syllables: a first name (male or female endings) and a surname.
 * The two chances say how often the first name and the surname get a third syllable. Only the
 * English syllables exist; any other language uses them too.
 */
using UnityEngine;

public static class NameGeneratorTools
{
    private static readonly string[] Starts = { "Al", "Bran", "Car", "Da", "Ed", "Fer", "Gal", "Har", "Jo", "Ken", "Le", "Mar", "Nor", "Ro", "Sam", "Ted", "Vin", "Wil" };
    private static readonly string[] Middles = { "a", "e", "i", "o", "an", "el", "ri", "to" };
    private static readonly string[] MaleEnds = { "ton", "ric", "win", "son", "rick", "ald", "vin", "den" };
    private static readonly string[] FemaleEnds = { "na", "ra", "lie", "ssa", "ette", "lyn", "ly", "ria" };
    private static readonly string[] SurnameStarts = { "Ash", "Black", "Brook", "Cold", "Fair", "Hart", "Kings", "Lang", "Mill", "North", "Red", "Stan", "West", "Wood" };
    private static readonly string[] SurnameEnds = { "ford", "ley", "wood", "ton", "field", "well", "by", "ham", "more", "stone" };

    public static string GenerateName(bool female, float longFirstNameChance, float longSurnameChance, string language)
    {
        string firstName = Pick(Starts);
        if (Random.value < longFirstNameChance)
        {
            firstName += Pick(Middles);
        }
        firstName += Pick(female ? FemaleEnds : MaleEnds);

        string surname = Pick(SurnameStarts);
        if (Random.value < longSurnameChance)
        {
            surname += Pick(Middles);
        }
        surname += Pick(SurnameEnds);

        return firstName + " " + surname;
    }

    private static string Pick(string[] syllables)
    {
        return syllables[Random.Range(0, syllables.Length)];
    }
}
