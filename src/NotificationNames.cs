/*
 * Holds the string values used as NotificationCenter event keys, so posters and subscribers match
 * on the same name.
 */
using UnityEngine;

public class NotificationNames {

    /// <summary>
    /// Fields are static but not readonly, so reassigning one at runtime changes the key for every
    /// later poster and subscriber.
    /// </summary>
    public static string SelectToolsCompleted = "SelectToolsCompleted";
    public static string SelectTools = "SelectTools";
    /// <summary>
    /// The value's casing ("FireWorks") differs from the field name; only the string value matters
    /// and dictionary matching is case-sensitive.
    /// </summary>
    public static string ShowFireworks = "ShowFireWorks";
    public static string UserSelectedTool = "UserSelectedTool";
    public static string DimBackground = "DimBackground";
    public static string ReturnBackground = "ReturnBackground";
    public static string IngredientDragStart = "IngredientDragStart";
    public static string IngredientDragStop = "IngredientDragStop";
    /// <summary>
    /// IAPManager posts this after a purchase, with the store item as poster and no parameters.
    /// </summary>
    public static string IapPurchased = "IapPurchased";
    public static string IapPurchaseRequest = "IAPPurchaseRequest";
    public static string CompletedAction = "CompletedAction";
    public static string ShowPouring = "ShowPouring";
    public static string ShowScaleRotate = "ShowScaleRotate";
    public static string SessionStartPhase = "SessionStartPhase";
    public static string SessionEndPhase = "SessionEndPhase";
    public static string IngredientAdded = "IngredientAdded";
    public static string KeyIngredientAdded = "KeyIngredientAdded";
    public static string ChildLockSuccess = "ChildLockSuccess";
    public static string ChildLockCancelled = "ChildLockCancelled";
    public static string KeyIngredientAddedCheck = "KeyIngredientAddedCheck";
    public static string NewObjectClicked = "NewObjectClicked";
    public static string DisableGameInput = "DisableGameInput";
    public static string GyroState = "GyroState";
    public static string DecorationTemporalUnlock = "DecorationTemporalUnlock";
    public static string ToolSpecialOfferUnlock = "ToolSpecialOfferUnlock";
}
