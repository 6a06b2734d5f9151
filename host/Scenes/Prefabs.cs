// Stand-ins for the ball and pin prefabs that the ball and pin assets name (Models/Balls/..., Models/Pins/...): the
// rigid body, collider, sounds and scripts of each, sized as the kind of ball or pin; no art. The selection marker that
// a button shows when a controller selects it (Prefabs/Selection Marker) is a UI rect.
using QUAVITO.ActionReplay;
using UnityEngine;

namespace Host.Scenes
{
	public static class Prefabs
	{
		public static void RegisterAll()
		{
			Resources.RegisterPrefab("Models/Balls", Ball);
			Resources.RegisterPrefab("Models/Pins", Pin);
			Resources.RegisterPrefab("Prefabs", (marker, path) => marker.AddComponent<RectTransform>());
		}

		static void Ball(GameObject ball, string path)
		{
			bool small = path.Contains("/Small/");
			bool candle = path.Contains("candlepin");
			ball.tag = "Ball";
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.mass = small ? (candle ? 1.1f : 1.6f) : 6.35f;
			body.isKinematic = true;
			SphereCollider collider = ball.AddComponent<SphereCollider>();
			collider.radius = small ? (candle ? 0.057f : 0.0635f) : 0.1085f;
			collider.sharedMaterial = new PhysicMaterial { dynamicFriction = 0.3f, staticFriction = 0.3f, bounciness = 0.5f };
			ball.AddComponent<AudioSource>().clip = AudioClip.Create("ball_rolling", 44100, 1, 44100, false);
			ball.AddComponent<PhotonView>();
			ball.AddComponent<StrikePhotonTransformView>();
			ball.AddComponent<BallController>();
			ball.AddComponent<ActionReplayTransform>();
		}

		static void Pin(GameObject pin, string path)
		{
			bool duck = path.Contains("duck_pin");
			bool candle = path.Contains("candle_pin");
			pin.tag = "Pin";
			Rigidbody body = pin.AddComponent<Rigidbody>();
			body.mass = duck ? 0.7f : (candle ? 1.1f : 1.5f);
			CapsuleCollider collider = pin.AddComponent<CapsuleCollider>();
			collider.radius = duck ? 0.052f : (candle ? 0.037f : 0.06f);
			collider.height = duck ? 0.24f : (candle ? 0.4f : 0.38f);
			collider.sharedMaterial = new PhysicMaterial { dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness = 0.6f };
			foreach (string clip in new[] { "pin_to_pin", "ball_to_pin", "glass_pin_smash" })
				pin.AddComponent<AudioSource>().clip = AudioClip.Create(clip, 44100, 1, 44100, false);
			pin.AddComponent<MeshRenderer>();
			pin.AddComponent<PhotonView>();
			pin.AddComponent<StrikePhotonTransformView>();
			pin.AddComponent<PinController>().height = collider.height;
			pin.AddComponent<ActionReplayTransform>();
		}
	}
}
