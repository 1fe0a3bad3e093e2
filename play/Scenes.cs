// play: the scenes and prefabs as code -- the objects, their components and the values that Unity's inspector would hold.
using System;
using UnityEngine;

public static partial class Scenes
{
	public const int PlayerLayer = 8, GroundLayer = 9, PowerUpLayer = 10, SkillLayer = 11;

	public static void Register()
	{
		Engine.layers[PlayerLayer] = "Player"; Engine.layers[GroundLayer] = "Ground"; Engine.layers[PowerUpLayer] = "PowerUp"; Engine.layers[SkillLayer] = "Skill";
		// the project's collision matrix: skills pass through the ground, orbs and each other
		Physics.IgnoreLayerCollision(SkillLayer, GroundLayer); Physics.IgnoreLayerCollision(SkillLayer, PowerUpLayer); Physics.IgnoreLayerCollision(SkillLayer, SkillLayer);
		Engine.scenes["1_BeginScene"] = () => Obj("BeginControl").AddComponent<BeginControl>();
		Engine.scenes["2_Title"] = Title;
		Engine.scenes["4_Gameplay"] = Gameplay;
		Engine.scenes["5_Versus"] = Versus;
		Engine.BuildPrefabs(Prefabs);
	}

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Comp<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component => Obj(name, parent, x, y, z).AddComponent<T>();

	public static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

	static GameObject Prefab(string name, GameObject go) { Engine.Prefab(name, go); return go; }

	// The databases that the title and the gameplay scenes both hold; the first one loaded is kept (MonoSingleton).
	static void Databases()
	{
		var chars = Comp<CharacterDB>("CharacterDB");
		chars.list_character = new[] {
			new InAppCharacter { productIdentify = "" }, new InAppCharacter { productIdentify = "" },
			new InAppCharacter { productIdentify = "com.game.char.ace" }, new InAppCharacter { productIdentify = "com.game.char.taro" },
			new InAppCharacter { productIdentify = "com.game.char.father" }, new InAppCharacter { productIdentify = "com.game.char.mother" } };
		chars.maxStat = new CharacterStat { characterLevel = 3, Hp = 30, Mp = 20, Speed = 8, PunchDamage = 3, KickDamage = 4, UpperCutDamage = 5, HpOrb = 3, MpOrb = 3 };
		Comp<GoldPackageDB>("GoldPackageDB").list_goldPackage = new[] {
			new GoldPackage { productIdentify = "com.game.gold.small" }, new GoldPackage { productIdentify = "com.game.gold.large" } };
		Comp<DataManager>("DataManager");
	}
}
