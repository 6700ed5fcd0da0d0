/*
 * Converts a legacy PlayerObject, whose face parts are stored as underscore-separated code
 * strings, into a PlayerModel backed by the asset database from HeadSoccerDatabaseManager.
 * PlayerObjectToPlayerModel is the only public method. It picks one of two branches on
 * playerObject.Custom and sends each part to a parser. The parser splits the code string and maps
 * its pieces through lookup dictionaries into a category, an element and a list of variations,
 * returned as AssetData with gender "Male". Non-custom players also get a head asset and optional
 * beard and hair assets from HeadTransformStarPlayer. Parts that fail to parse come back null and
 * are dropped before the model is built.
 */
using System.Linq;
using JsonFx.Json;
using System;
using UnityEngine;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using ElmeNex.Helpers;
using DebugTools;

public static class PlayerModelLegacyTools
{
    /// <summary>
    /// Get a fully functional player model from player data.
    /// </summary>
    /// <param name="playerObject">The player data to based the model on.</param>
    public static PlayerModel PlayerObjectToPlayerModel(PlayerObject playerObject)
    {
        // Builds the list of part assets first, then the model. The two lookups below index
        // dictionaries directly, so a team/number pair or skin colour code missing from them
        // throws KeyNotFoundException.
        List<AssetData> assets = new List<AssetData>();

        string playerIdLong = string.Empty;

        // Number 100 skips the ID lookup and yields the ID string "-1". Every other number forms a
        // key such as team "X" with number 7 giving "X_07", because "D2" pads to two digits.
        if (playerObject.Number == 100)
        {
            playerIdLong = "-1";
        }
        else
        {
            playerIdLong = PlayerElementLegacy.PlayerIDLegacyDictionary[playerObject.TeamId + "_" + playerObject.Number.ToString("D2")];
        }

        // The mapped skin colour is used twice: as the model's skin colour and as an extra
        // variation on the nose asset.
        string playerSkinColorLong = PlayerVariationLegacy.SkinColorLegacyDictionary[playerObject.SkinColor];

        foreach (AssetData asset in assets)
        {
            Debugger.LogDebug(asset.ToString());
        }

        // Non-custom players have their parts decoded through the category/element/variation
        // dictionaries. Custom players use the player-ID parser below, where the category must
        // match a known name exactly.
        if (!playerObject.Custom)
        {

            #region head area


            // Head, beard and rap-hair assets come from the Head code, separately from the Beard
            // and Hair fields parsed further down.
            assets.AddRange(HeadTransformStarPlayer(playerObject));
            AssetData nose = LegacyAssetToPlayerPart(playerObject.Nose, new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.NoseLegacyDictionary }, new List<Dictionary<string, string>>());
            // The null check matters because the parser returns null when no category or element
            // is found. Null entries are still added to the list and removed later.
            if (nose != null)
                nose.assetID.Variations.Add(playerSkinColorLong);
            assets.Add(nose);
            assets.Add(LegacyAssetToPlayerPart(playerObject.Mouth, new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.MouthLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            // Sibling expressions are produced by replacing "Normal" in the code string. If the
            // code has no "Normal", Replace returns it unchanged and the same asset is added
            // again.
            assets.Add(LegacyAssetToPlayerPart(playerObject.Mouth.Replace("Normal", "Angry"), new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.MouthLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToPlayerPart(playerObject.Mouth.Replace("Normal", "Happy"), new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.MouthLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToPlayerPart(playerObject.Mouth.Replace("Normal", "Mouth"), new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.MouthLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToPlayerPart(playerObject.Beard, new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.BeardsLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.HairLegacyDictionary, PlayerVariationLegacy.HeadShortCodeLegacyDictionary }));
            // Kept in a local because the eye assets below reuse its first variation.
            AssetData hair = LegacyAssetToPlayerPart(playerObject.Hair, new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.HairLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.HairLegacyDictionary });
            assets.Add(hair);
            AssetData eyes = LegacyAssetToPlayerPart(playerObject.Eyes, new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.EyesLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary });
            // Each eye asset gets the hair's first variation appended, falling back to "HairDark"
            // when hair failed to parse or had no variations, so eye variants follow the hair
            // colour.
            if (eyes != null)
                eyes.assetID.Variations.Add(hair != null && hair.assetID.Variations.Count > 0 ? hair.assetID.Variations[0] : "HairDark");
            assets.Add(eyes);
            eyes = LegacyAssetToPlayerPart(playerObject.Eyes.Replace("Normal", "Angry"), new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.EyesLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary });
            if (eyes != null)
                eyes.assetID.Variations.Add(hair != null && hair.assetID.Variations.Count > 0 ? hair.assetID.Variations[0] : "HairDark");
            assets.Add(eyes);
            eyes = LegacyAssetToPlayerPart(playerObject.Eyes.Replace("Normal", "Happy"), new List<Dictionary<string, string>> { PlayerCategoryLegacy.CategoryLegacyDictionary, PlayerCategoryLegacy.PlayerCategoriesDictionary }, new List<Dictionary<string, string>> { PlayerElementLegacy.EyesLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary });
            if (eyes != null)
                eyes.assetID.Variations.Add(hair != null && hair.assetID.Variations.Count > 0 ? hair.assetID.Variations[0] : "HairDark");
            assets.Add(eyes);

            #endregion

        }
        else
        {

            #region star player


            // The head is parsed with no variation dictionaries, so its variations list stays
            // empty and a warning is logged.
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Head, new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { }));
            // Nose and eyes reuse the state and mouth variation dictionaries here, unlike the
            // non-custom branch.
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Nose, new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Eyes, new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Eyes.Replace("Normal", "Angry"), new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Eyes.Replace("Normal", "Happy"), new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Mouth, new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Mouth.Replace("Normal", "Angry"), new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Mouth.Replace("Normal", "Happy"), new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));
            assets.Add(LegacyAssetToStarPlayerPart(playerObject.Mouth.Replace("Normal", "Mouth"), new List<Dictionary<string, string>> { PlayerElementLegacy.PlayerIDLegacyDictionary }, new List<Dictionary<string, string>> { PlayerVariationLegacy.StateLegacyDictionary, PlayerVariationLegacy.MouthLegacyDictionary }));


            #endregion
        }

        // Drops parts whose parser returned null, so the model only receives assets that have both
        // a category and an element.
        assets.RemoveAll(asset => asset == null);

        // The ID comes from int.Parse, which throws FormatException if the looked-up string is not
        // an integer. The skill set is a fresh SkillSet and the three trailing flags are all
        // false.
        PlayerModel newPlayerModel = new PlayerModel(
            HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase,
            playerObject.TeamId,
            playerObject.Gender,
            int.Parse(playerIdLong),
            playerObject.NickName,
            playerObject.GoalKeeper,
            playerObject.Custom,
            playerObject.Number,
            new SkillSet(),
            playerSkinColorLong,
            assets,
            false,
            false,
            false);

        // A model reporting ID -1 gets its TeamId set from playerObject again after construction.
        if (newPlayerModel.ID == -1)
            newPlayerModel.TeamId = playerObject.TeamId;

        return newPlayerModel;
    }



    /// <summary>
    /// Splits the legacy file name on '_' and classifies each piece in order: first as a category,
    /// then as an element, and only if it matched neither, as a variation. Category and element are
    /// each taken once, from the first piece that maps; later pieces go to variations. Example: for
    /// "A_B_C", where A is a category key, B an element key and C a variation key, the result is
    /// category map(A), element map(B) and variations [map(C)].
    /// </summary>
    private static AssetData LegacyAssetToPlayerPart(string assetFileName, List<Dictionary<string, string>> categoryDictionaries, List<Dictionary<string, string>> elementsDictionaries, List<Dictionary<string, string>> variationDictionaries)
    {
        string category = null;
        string element = null;
        List<string> variations = new List<string>();

        // True while the current piece has not been claimed as a category or element. It blocks
        // the variation step for claimed pieces and is reset after each piece.
        bool normalDetected = true;

        Debugger.LogDebug("Processing: " + assetFileName);

        string[] nameComponents = assetFileName.Split('_');

        foreach (string component in nameComponents)
        {
            if (category == null && normalDetected)
            {
                // The loop does not break, so if several dictionaries hold the same piece, the
                // last one's value wins.
                foreach (Dictionary<string, string> categoryDictionary in categoryDictionaries)
                {
                    if (categoryDictionary.ContainsKey(component))
                    {
                        category = categoryDictionary[component];
                        normalDetected = false;
                    }
                }
            }

            if (element == null && normalDetected)
            {
                foreach (Dictionary<string, string> elementsDictionary in elementsDictionaries)
                {
                    if (elementsDictionary.ContainsKey(component))
                    {
                        element = elementsDictionary[component];
                        normalDetected = false;
                    }
                }
            }
            if (normalDetected)
            {
                foreach (Dictionary<string, string> variationsDictionary in variationDictionaries)
                {
                    // Each variation dictionary holding the piece adds its own value, so one piece
                    // can yield several variations, in dictionary order.
                    if (variationsDictionary.ContainsKey(component))
                    {
                        variations.Add(variationsDictionary[component]);
                    }
                }
            }
            normalDetected = true;
        }

        // A missing category or element makes the whole part null, while missing variations only
        // log a warning and still return an asset.
        if (category == null)
        {
            Debugger.LogError("There is no category to extract from: " + assetFileName);
            return null;
        }
        if (element == null)
        {
            Debugger.LogError("There is no element to extract from: " + assetFileName);
            return null;
        }
        if (variations.Count == 0)
        {
            Debugger.LogWarning("There are no variations in: " + assetFileName);
        }

        // Gender is always "Male" here, regardless of the player's Gender.
        return new AssetData(new AssetID("Male", category, element, variations));

    }
    /// <summary>
    /// Uses the same classification as LegacyAssetToPlayerPart, with two differences. Categories
    /// are matched by exact equality against HeadSoccerDatabaseConstants.PlayerCategories and kept
    /// as written rather than mapped. Element keys are located by substring search before the name
    /// is split.
    /// </summary>
    private static AssetData LegacyAssetToStarPlayerPart(string assetFileName, List<Dictionary<string, string>> elementsDictionaries, List<Dictionary<string, string>> variationDictionaries)
    {
        string category = null;
        string element = null;
        List<string> variations = new List<string>();

        bool normalDetected = true;

        Debugger.LogDebug("Processing: " + assetFileName);

        List<string> nameComponents = new List<string>();


        string processedName = assetFileName;
        // Element keys can appear anywhere in the name, not only between underscores. Each key
        // found is taken as a whole component and cut out of the remaining name. Example: with
        // element key K, the name "AK_B" becomes "A_B" after removal, giving components K, A, B.
        foreach (Dictionary<string, string> elementsDictionary in elementsDictionaries)
        {
            foreach (string elementKey in elementsDictionary.Keys)
            {
                // Contains tests the original name while Replace works on the already-shortened
                // one, so each key is tested regardless of earlier removals.
                if (assetFileName.Contains(elementKey))
                {
                    nameComponents.Add(elementKey);
                    processedName = processedName.Replace(elementKey, string.Empty);
                }
            }
        }



        // Element-key components come before the split pieces, so the element is resolved from
        // them first.
        nameComponents.AddRange(processedName.Split('_').ToList());

        foreach (string component in nameComponents)
        {
            if (category == null && normalDetected)
            {
                foreach (string playerCategory in HeadSoccerDatabaseConstants.PlayerCategories)
                {
                    if (component == playerCategory)
                    {
                        category = playerCategory;
                        normalDetected = false;
                    }
                }
            }

            if (element == null && normalDetected)
            {
                foreach (Dictionary<string, string> elementsDictionary in elementsDictionaries)
                {
                    if (elementsDictionary.ContainsKey(component))
                    {
                        element = elementsDictionary[component];
                        normalDetected = false;
                    }
                }
            }
            // Leftover pieces, including extra element keys after the first, can reach the
            // variation dictionaries here.
            if (normalDetected)
            {
                foreach (Dictionary<string, string> variationsDictionary in variationDictionaries)
                {
                    if (variationsDictionary.ContainsKey(component))
                    {
                        variations.Add(variationsDictionary[component]);
                    }
                }
            }
            normalDetected = true;
        }

        if (category == null)
        {
            Debugger.LogError("There is no category to extract from: " + assetFileName);
            return null;
        }
        if (element == null)
        {
            Debugger.LogError("There is no element to extract from: " + assetFileName);
            return null;
        }
        if (variations.Count == 0)
        {
            Debugger.LogWarning("There are no variations in: " + assetFileName);
        }

        return new AssetData(new AssetID("Male", category, element, variations));

    }


    /// <summary>
    /// Decodes the underscore-separated Head code of a non-custom player into a head asset plus
    /// optional beard and rap-hair assets. For a custom player it logs an error and returns an
    /// empty list.
    /// </summary>
    private static List<AssetData> HeadTransformStarPlayer(PlayerObject player)
    {
        List<AssetData> statelessAssetIDs = new List<AssetData>();
        if (player.Custom == false)
        {
            Debugger.LogDebug(player.Head);

            List<string> playerHeadCodes = player.Head.Split('_').ToList();
            string playerHeadValue = null;
            string skinColorValue = null;
            string hairValue = null;

            string beardValue = null;
            string rapValue = null;

            // Every piece is checked against all lookups independently, so one piece can set
            // several values, and a later matching piece overwrites an earlier one.
            foreach (string key in playerHeadCodes)
            {
                if (PlayerElementLegacy.HeadLongCodeLegacyDictionary.ContainsKey(key))
                {
                    playerHeadValue = PlayerElementLegacy.HeadLongCodeLegacyDictionary[key];
                }
                if (PlayerVariationLegacy.SkinColorLegacyDictionary.ContainsKey(key))
                {
                    skinColorValue = PlayerVariationLegacy.SkinColorLegacyDictionary[key];
                }
                if (PlayerVariationLegacy.HairLegacyDictionary.ContainsKey(key))
                {
                    hairValue = PlayerVariationLegacy.HairLegacyDictionary[key];
                }

                // Beard codes B1 and B3 both map to the "Normal" beard. R1 is the only code that
                // produces a hair asset.
                if (key == "B1") { beardValue = "Normal"; }
                if (key == "B2") { beardValue = "Goatee"; }
                if (key == "B3") { beardValue = "Normal"; }

                if (key == "R1") { rapValue = "Rap"; }
            }

            // The head asset is always built, even if no piece matched the head or skin lookups,
            // in which case its element or variation is null.
            AssetData headData = new AssetData(new AssetID("Male", "Head", playerHeadValue, new List<string> { skinColorValue }));

            AssetData beardData = null;

            AssetData hairData = null;

            // Beard and hair variations pair the hair colour with the head value, using
            // "HairBlackLight" when no hair colour piece was present.
            if (beardValue != null)
            {
                if (hairValue != null)
                {
                    beardData = new AssetData(new AssetID("Male", "Beard", beardValue, new List<string> { hairValue, playerHeadValue }));
                }
                else
                {
                    beardData = new AssetData(new AssetID("Male", "Beard", beardValue, new List<string> { "HairBlackLight", playerHeadValue }));
                }
            }

            if (rapValue != null)
            {
                if (hairValue != null)
                {
                    hairData = new AssetData(new AssetID("Male", "Hair", rapValue, new List<string> { hairValue, playerHeadValue }));
                }
                else
                {
                    hairData = new AssetData(new AssetID("Male", "Hair", rapValue, new List<string> { "HairBlackLight", playerHeadValue }));
                }
            }

            // The returned list holds the head first, then the beard, then the hair, each only if
            // it was built.
            statelessAssetIDs.Add(headData);

            if (beardData != null)
            {
                statelessAssetIDs.Add(beardData);
            }

            if (hairData != null)
            {
                statelessAssetIDs.Add(hairData);
            }
        }
        else
        {
            Debug.LogError("Not a star player!");
        }
        return statelessAssetIDs;
    }

}
