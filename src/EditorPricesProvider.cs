/*
 * Loads price rows from a JSON text resource into a static two-level dictionary keyed by Type and
 * then by Element. GetEditorPricesData builds the dictionary on first use, or again when
 * forceParse is true, and otherwise returns the cached one. ParseData copies the three string
 * fields of each JSON object and casts the optional currency, tier and quantity values. A value
 * that fails its cast is logged and its field left at its default. AddPriceData then files the
 * row.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class EditorPricesProvider {
    
    #region -CONST-

    protected const string TAG_TYPE = "Tipo";
    protected const string TAG_CATEGORY = "Categoria";
    protected const string TAG_ELEMENT = "Elemento";
    protected const string TAG_CURRENCY_GROUP = "Grupo";
    protected const string TAG_TIER = "Tier";
    protected const string TAG_QUANTITY = "Quantity";

    #endregion
    
    #region -PROPERTIES-
    
    /// <summary>
    /// Outer key is Type and inner key is Element; a later row with the same pair replaces the
    /// earlier one.
    /// </summary>
    protected static Dictionary<string, Dictionary<string, EditorPriceData>> EditorPriceDataList;

    #endregion

    public static Dictionary<string, Dictionary<string, EditorPriceData>> GetEditorPricesData(bool forceParse = false) {
        // A forced parse drops the old dictionary first, so rows removed from the resource
        // disappear too.
        if (EditorPriceDataList == null || forceParse) {
            EditorPriceDataList = new Dictionary<string, Dictionary<string, EditorPriceData>>();
            ParseData();
        } 
        return EditorPriceDataList;
    }

    protected static void ParseData() {
        // Requires a TextAsset named Editor-Prices inside a Resources folder.
        var excelData = Resources.Load<TextAsset>("Editor-Prices");
        
        var dataResult = JsonMapper.ToObject<List<Dictionary<string, object>>>(excelData.text);
        
        if (dataResult != null && dataResult.Count > 0) {
            foreach (var item in dataResult) {
                var data = new EditorPriceData();
                if (item != null) {
                    // These three keys are required in every row; a missing one throws
                    // KeyNotFoundException and stops the parse of the remaining rows.
                    data.Type = (string) item[TAG_TYPE];
                    data.Category = (string) item[TAG_CATEGORY];
                    data.Element = (string) item[TAG_ELEMENT];
                    
                    if (item.ContainsKey(TAG_CURRENCY_GROUP)) {
                        try {
                            // If the cast throws, CurrencyGroup keeps its default and the row is
                            // still added; Tier and Quantity below follow the same rule, so a bad
                            // Quantity stays 0.
                            data.CurrencyGroup = (Currency) item[TAG_CURRENCY_GROUP];
                        } catch (System.Exception exception) {
                            Debug.LogWarning("[EditorPricesProvider] Incorrect format on \"" + TAG_CURRENCY_GROUP + "\" parameter. ");
                            Debug.LogException(exception);
                        }
                    }
                    
                    if (item.ContainsKey(TAG_TIER)) {
                        try {
                            data.Tier = (InventoryItemTier) item[TAG_TIER];
                        } catch (System.Exception exception) {
                            Debug.LogWarning("[EditorPricesProvider] Incorrect format on \"" + TAG_TIER + "\" parameter. ");
                            Debug.LogException(exception);
                        }
                    }
                    
                    if (item.ContainsKey(TAG_QUANTITY)) {
                        try {
                            data.Quantity = (int) item[TAG_QUANTITY];
                        } catch (System.Exception exception) {
                            Debug.LogWarning("[EditorPricesProvider] Incorrect format on \"" + TAG_QUANTITY + "\" parameter. ");
                            Debug.LogException(exception);
                        }
                    }
                    
                    AddPriceData(data);
                }
            }
        }
    }

    protected static void AddPriceData(EditorPriceData priceData) {
        // Rows with an empty Type or Element are dropped without a log.
        if (priceData != null && !string.IsNullOrEmpty(priceData.Type)
                              && !string.IsNullOrEmpty(priceData.Element)) {
            if (EditorPriceDataList == null) {
                EditorPriceDataList = new Dictionary<string, Dictionary<string, EditorPriceData>>();
            }

            // A Type seen for the first time, or one mapped to null, gets a fresh inner
            // dictionary.
            if (!EditorPriceDataList.ContainsKey(priceData.Type) || EditorPriceDataList[priceData.Type] == null) {
                EditorPriceDataList[priceData.Type] = new Dictionary<string, EditorPriceData>();
            }

            var currentData = EditorPriceDataList[priceData.Type];
            currentData[priceData.Element] = priceData;

            EditorPriceDataList[priceData.Type] = currentData;
        }
    }
}
