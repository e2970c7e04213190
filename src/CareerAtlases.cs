/*
 * Asset that pairs one career value with its UI atlases.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerAtlases : ScriptableObject
{
    public Constants.Career career;
    public List<UIAtlas> atlases = new List<UIAtlas>();
}
