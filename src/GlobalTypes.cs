/*
 * Declares global-namespace enums, two delegate types and two small interfaces, with no logic or
 * stored state.
 */
using UnityEngine;

public enum DrawType
{
    kNone = 0,
    kDraw = 1,
}

public enum ELifeType
{
    kNone = 0,
    kOneShot = 1,
    kPiercing = 2,
    kGrenade = 3,
}

/// <summary>
/// The two delegates have identical source and destination signatures but are distinct types. A
/// method group converts to either, yet an instance of one cannot be assigned to the other.
/// </summary>
internal delegate void FuncPostProcessing(RenderTexture source, RenderTexture destination);

internal delegate void FuncSavePostProcessing(RenderTexture source, RenderTexture destination);

internal interface IBoard
{
    void SetText(string str);
    string GetText();
}

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);
}

public enum PhoneInputMode
{
    Virtual = 0,
    Standalone = 1,
}

public enum PostProcessing
{
    kRadialBlur = 0,
    kTwirlEffect = 1,
    kVortexEffect = 2,
    kGrayEffect = 3,
    kMosaicEffect = 4,
    kScreenEffect = 5,
    kBlurEffect = 6,
    kBloomEffect = 7,
}
