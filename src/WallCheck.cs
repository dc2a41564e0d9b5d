using UnityEngine;

public class WallCheck : MonoBehaviour
{
	[Header("Setup")]
	public Player player_myPlayer;
	public Enemy enemy_myEnemy;
	public Collider collider_other;
	public string str_wallCheckTag;
	public BoxCollider collider_myCollider;

	private Collider collider_ignoredPlatform;
	private GroundController controller_groundController;

	void Start()
	{
		if (enemy_myEnemy != null && collider_myCollider != null)
		{
			// An enemy's box starts disabled, so its trigger events don't fire until something
			// enables it.
			collider_myCollider.enabled = false;
		}
	}

	/// <summary>
	/// Acts on the passed collider itself, not its collider_realCollider. Returns false and changes
	/// nothing if the tag doesn't match.
	/// </summary>
	public bool IgnorePlatform (Collider collider)
	{
		// Check if object colliding with platform is of type WallCheck
		if (!collider.CompareTag(str_wallCheckTag))
		{
			return false;
		}

		collider_ignoredPlatform = collider;
		
		// Don't allow player and enemy to interact with platform
		if (player_myPlayer != null)
		{
			player_myPlayer.DisableEnableAllCollision(true, collider);
		}
		if (enemy_myEnemy != null)
		{
			enemy_myEnemy.DisableEnableAllCollision(true, collider);
		}
		if (collider_other != null)
		{
			Physics.IgnoreCollision(collider_other, collider, true);
		}

		return true;
	}

	public bool AuthorizePlatform (Collider collider)
	{
		// Check if object colliding with platform is of type WallCheck
		if (!collider.CompareTag(str_wallCheckTag))
		{
			return false;
		}

		if (collider_ignoredPlatform == collider)
		{
			collider_ignoredPlatform = null;
		}
		
		// Player and enemy back to normal behavior
		if (player_myPlayer != null)
		{
			player_myPlayer.DisableEnableAllCollision(false, collider);
		}
		if (enemy_myEnemy != null)
		{
			enemy_myEnemy.DisableEnableAllCollision(false, collider);
		}
		if (collider_other != null)
		{
			Physics.IgnoreCollision(collider_other, collider, false);
		}
		
		return true;
	}

	public void OnTriggerEnter(Collider collider)
	{
		if (player_myPlayer == null && enemy_myEnemy == null && collider_other == null) return;

		// Check if object colliding with platform is of type WallCheck
		if (!collider.CompareTag(str_wallCheckTag))
		{
			return;
		}

		// A platform ignored through IgnorePlatform is left alone here, so polarity rules don't
		// override the request.
		if (collider_ignoredPlatform != null && collider_ignoredPlatform == collider)
		{
			return;
		}

		// The field is overwritten on every event and only keeps the latest platform.
		controller_groundController = collider.GetComponent<GroundController>();
		// Check if ground has a controller
		if (controller_groundController == null)
		{
			return;
		}

		// Check if ground is positive/negative
		if (GameController.IsPositive() && controller_groundController.enum_type == GroundController.GROUND_TYPE.POSITIVE ||
			(!GameController.IsPositive() && controller_groundController.enum_type == GroundController.GROUND_TYPE.NEGATIVE) ||
			controller_groundController.enum_type == GroundController.GROUND_TYPE.NONE)
		{
			// Platforms of the active polarity and those typed NONE keep blocking; only the
			// inactive polarity is ignored.
			return;
		}

		// Don't allow player and enemy to interact with platform
		if (player_myPlayer != null)
		{
			// Collision is switched on the GroundController's collider_realCollider, not on the
			// tagged trigger collider that raised the event.
			player_myPlayer.DisableEnableAllCollision(true, controller_groundController.collider_realCollider);
		}
		if (enemy_myEnemy != null)
		{
			enemy_myEnemy.DisableEnableAllCollision(true, controller_groundController.collider_realCollider);
		}
		if (collider_other != null)
		{
			Physics.IgnoreCollision(collider_other, controller_groundController.collider_realCollider, true);
		}
	}

	/// <summary>
	/// Runs every physics step while touching, so a polarity switch takes effect without the
	/// platform having to leave and re-enter.
	/// </summary>
	public void OnTriggerStay(Collider collider)
	{
		if (player_myPlayer == null && enemy_myEnemy == null && collider_other == null) return;

		// Check if object colliding with platform is of type WallCheck
		if (!collider.CompareTag(str_wallCheckTag))
		{
			return;
		}

		if (collider_ignoredPlatform != null && collider_ignoredPlatform == collider)
		{
			return;
		}

		controller_groundController = collider.GetComponent<GroundController>();
		// Check if ground has a controller
		if (controller_groundController == null)
		{
			return;
		}

		// Check if ground is positive/negative
		if (GameController.IsPositive() && controller_groundController.enum_type == GroundController.GROUND_TYPE.POSITIVE ||
			(!GameController.IsPositive() && controller_groundController.enum_type == GroundController.GROUND_TYPE.NEGATIVE) ||
			controller_groundController.enum_type == GroundController.GROUND_TYPE.NONE)
		{
			return;
		}

		// Don't allow player and enemy to interact with platform
		if (player_myPlayer != null)
		{
			player_myPlayer.DisableEnableAllCollision(true, controller_groundController.collider_realCollider);
		}
		if (enemy_myEnemy != null)
		{
			enemy_myEnemy.DisableEnableAllCollision(true, controller_groundController.collider_realCollider);
		}
		if (collider_other != null)
		{
			Physics.IgnoreCollision(collider_other, controller_groundController.collider_realCollider, true);
		}
	}

	public void OnTriggerExit(Collider collider)
	{
		if (player_myPlayer == null && enemy_myEnemy == null && collider_other == null) return;

		// The recorded platform is cleared before the tag check, so any collider leaving the
		// trigger drops the record.
		if (collider_ignoredPlatform == collider)
		{
			collider_ignoredPlatform = null;
		}

		// Check if object colliding with platform is of type WallCheck
		if (!collider.CompareTag(str_wallCheckTag))
		{
			return;
		}

		// Check if ground is colliding with wall check
		if (collider.bounds.Intersects(collider_myCollider.bounds))
		{
			// Trigger exit can fire while the axis-aligned bounds still overlap; collision stays
			// ignored until they separate. collider_myCollider must be assigned or this line
			// throws.
			return;
		}

		controller_groundController = collider.GetComponent<GroundController>();
		// Check if ground has a controller
		if (controller_groundController == null)
		{
			return;
		}

		// Player and enemy back to normal behavior
		if (player_myPlayer != null)
		{
			player_myPlayer.DisableEnableAllCollision(false, controller_groundController.collider_realCollider);
		}
		if (enemy_myEnemy != null)
		{
			enemy_myEnemy.DisableEnableAllCollision(false, controller_groundController.collider_realCollider);
		}
		if (collider_other != null)
		{
			Physics.IgnoreCollision(collider_other, controller_groundController.collider_realCollider, false);
		}
	}
}
