/*
 * Checks that SwfAsset's non-public Reset, called through reflection, empties data, hash and atlas
 * and sets both settings fields to SwfSettingsData.identity.
 */
using System.Reflection;
using FTRuntime;
using FTRuntime.Internal;
using UnityEngine;
using Xunit;

public class SwfAssetTests : EngineTest
{
    [Fact]
    public void ResetGivesEmptyDataAndIdentitySettings()
    {
        var asset = ScriptableObject.CreateInstance<SwfAsset>();
        // Non-default values first, so each assertion shows Reset changed the field.
        asset.Data = new byte[] { 1, 2 };
        asset.Hash = "abc";
        asset.Atlas = new Texture2D(1, 1);

        // The editor sends Reset when the asset is created or reset.
        typeof(SwfAsset).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(asset, null);

        Assert.Empty(asset.Data);
        Assert.Equal("", asset.Hash);
        Assert.Null(asset.Atlas);
        Assert.Equal(SwfSettingsData.identity, asset.Settings);
        Assert.Equal(SwfSettingsData.identity, asset.Overridden);
    }
}
