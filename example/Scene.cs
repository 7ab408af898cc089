using UnityEngine;
using System.Reflection;

// Plays the engine's part in loading a level: builds in code the scene that the editor would have laid out.
public static class Scene
{
	public static void Load(string level)
	{
		Application.LoadLevel(level);
		
		GameObject terrain = new GameObject("Terrain");
		terrain.tag = "TerrainTag";
		BoxCollider ground = terrain.AddComponent<BoxCollider>();
		// The top face is at y = 0 and covers the bounds of every level.
		ground.center = new Vector3(70, -5, 25);
		ground.size = new Vector3(400, 10, 400);
		
		// The pivot is at the goat's feet, inside the bounds of every level, and the capsule stands above it.
		GameObject goat = new GameObject("Goat");
		goat.transform.position = new Vector3(100, 0, 50);
		goat.AddComponent<Rigidbody>().mass = 100;
		goat.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
		GoatController controller = goat.AddComponent<GoatController>();
		
		controller.model = Child("Model", goat, Vector3.zero);
		Animation animation = controller.model.AddComponent<Animation>();
		// Blank placeholders for the eleven clips that PlayAnimation indexes.
		for (int i = 0; i <= 10; i++) {
			animation.AddClip(new AnimationClip { name = "clip" + i, length = 1 }, "clip" + i);
		}
		
		controller.ragdoll = Child("Ragdoll", goat, Vector3.zero);
		controller.ragdollBack = Child("RagdollBack", controller.ragdoll, new Vector3(0, 0.5f, 0));
		controller.ragdollBack.AddComponent<Rigidbody>();
		controller.ragdollBack.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.4f, 1.2f);
		controller.shadow = Child("Shadow", goat, Vector3.zero);
		// In the order that GoatController's comment gives.
		string[] effects = { "LeavesEffect", "FireRainEffect", "ShockEffect", "CarEffect", "SnowEffect", "VortexEffect" };
		controller.effects = new GameObject[effects.Length];
		for (int i = 0; i < effects.Length; i++) {
			controller.effects[i] = Child(effects[i], goat, Vector3.zero);
		}
		
		GameObject explosion = new GameObject("ExplosionEffect");
		explosion.SetActive(false);
		new GameObject("GameController").AddComponent<GameController>().explosionEffect = explosion;
		
		GameObject sound = new GameObject("SoundManager");
		sound.AddComponent<AudioSource>();
		SoundManager manager = sound.AddComponent<SoundManager>();
		foreach (FieldInfo field in typeof(SoundManager).GetFields()) {
			field.SetValue(manager, new AudioClip { name = field.Name });
		}
		
		GameObject camera = Child("Main Camera", goat, new Vector3(0, 3, -6));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
		
		// The level's first frame wakes and starts the scene.
		EngineLoop.Wait(0.02f);
	}
	
	// An object with a box collider, standing on the terrain the distance ahead of the goat.
	public static GameObject Put(string name, float ahead)
	{
		Transform goat = GoatController.SharedController().transform;
		GameObject o = new GameObject(name);
		o.transform.position = goat.position + goat.TransformDirection(Vector3.forward) * ahead;
		o.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		return o;
	}
	
	// An object the goat scores, with ObjectScript or, for people, HumanScript.
	public static GameObject PutObject(string name, bool human, float ahead)
	{
		GameObject o = Put(name, ahead);
		o.AddComponent<Rigidbody>();
		if (human) o.AddComponent<HumanScript>();
		else o.AddComponent<ObjectScript>();
		return o;
	}
	
	private static GameObject Child(string name, GameObject parent, Vector3 offset)
	{
		GameObject child = new GameObject(name);
		child.transform.position = parent.transform.position + offset;
		child.transform.parent = parent.transform;
		return child;
	}
}
