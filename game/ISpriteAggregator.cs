/*
 * The delegates let a caller supply asset-lookup functions that convert between GUIDs, paths and
 * loaded objects, so an aggregator can gather sprite frames and their source textures.
 */
using UnityEngine;

public delegate string PathFromGUIDDelegate(string guid);
public delegate Object LoadAssetDelegate(string path, System.Type type);
public delegate string GUIDFromPathDelegate(string path);

public delegate Object AssetLoaderDelegate(string path, System.Type type);
public delegate string GetAssetPathDelegate(Object asset);

public interface ISpriteAggregator {
    void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
    Texture2D[] SourceTextures { get; }
    CSpriteFrame[] SpriteFrames { get;}
}
