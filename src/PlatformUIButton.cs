/*
 * A UIButton whose sprite names come from inspector fields. After the base initialisation, OnInit
 * sets normal and hover to normalSpriteAndroid, and pressed and disabled to pressedSpriteAndroid.
 */
using UnityEngine;

public class PlatformUIButton : UIButton
{
    [Header("iOS sprites")]
    public string normalSpriteIos;
    public string pressedSpriteIos;

    [Header("Android sprites")]
    public string normalSpriteAndroid;
    public string pressedSpriteAndroid;

    protected override void OnInit()
    {
        base.OnInit();
        
        normalSprite = hoverSprite = normalSpriteAndroid;
        pressedSprite = pressedSpriteAndroid;
        disabledSprite = pressedSpriteAndroid;
    }
}
