using UnityEngine;

/// <summary>
///  this class when the fast moving rigidbody will hit trigger collider default
///  </summary>
public class DontGoThroughThings : MonoBehaviour
{
    public LayerMask layerMask = -1; //make sure we aren't in this layer 
    public float skinWidth = 0.1f; //probably doesn't need to be changed 

    public NormalBulletController BulletController;

    private float minimumExtent;
    private float partialExtent;
    private float sqrMinimumExtent;
    private UnityEngine.Vector2 previousPosition;
    private Rigidbody2D myRigidbody;
    private Collider2D myCollider;
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<Collider2D>();
        // Seeded from the start position so the first frame does not measure a false jump.
        previousPosition = myRigidbody.position;
        minimumExtent = Mathf.Min(Mathf.Min(myCollider.bounds.extents.x, myCollider.bounds.extents.y), myCollider.bounds.extents.z);
        // With skinWidth 0.1 this is 90% of minimumExtent, so a snapped body stops just short of
        // the hit point.
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }

    void Update()
    {
        //have we moved more than our minimum extent? 
        Vector2 movementThisStep = myRigidbody.position - previousPosition;
        float movementSqrMagnitude = movementThisStep.sqrMagnitude;

        // Comparing squared lengths skips the square root on frames with small movement.
        if (movementSqrMagnitude > sqrMinimumExtent)
        {
            float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
            RaycastHit2D hitInfo = Physics2D.Raycast(previousPosition, movementThisStep, movementMagnitude, layerMask.value);

            //check for obstructions we might have missed 
            if (!hitInfo)
            {
                previousPosition = myRigidbody.position;
                return;
            }

            // Trigger hits are passed to the bullet and do not stop it. Only solid colliders pull
            // the body back.
            if (hitInfo.collider.isTrigger)
            {
                this.BulletController.AttachCollision(hitInfo.collider);
            }

            if (!hitInfo.collider.isTrigger)
                myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * partialExtent;
        }

        // Recorded after any snap, so the next cast starts from where the body actually is.
        previousPosition = myRigidbody.position;
    }
}
