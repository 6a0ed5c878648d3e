/*
 * Draws a stretchable rope sprite and a shadow copy from this object's position out to a Pin, and
 * rotates the rope to face that pin. The first CalculateForPin call for a pin tweens the height
 * up, then tells the pin it is attached through OnPinAttached. Later calls set the height
 * directly. Hide and AnimateToCar cancel the tween and collapse both sprites to zero height.
 */
using UnityEngine;
using GarnoNo;

public class Rope : RGMonoBehaviour
{
    private bool isPlayer = false;
    public bool IsPlayer {
        get {
            return isPlayer;
        }
        // Player ropes get an opaque tint and a stronger shadow, while other ropes are drawn grey
        // at half alpha with a faint shadow. spriteRenderer and ropeShadow must be assigned before
        // this is set.
        set {
            isPlayer = value;
            if (isPlayer) {
                spriteRenderer.color = new Color32(255, 241, 89, 255);
                ropeShadow.color = ropeShadow.color.ChangeAlpha(.40392156862745098f);
            }
            else
            {
                spriteRenderer.color = new Color32(127, 127, 127, 127);
                ropeShadow.color = ropeShadow.color.ChangeAlpha(.10f);
            }
           
        }
    }
    private float animatedHeight;
    [SerializeField]
    private SpriteRenderer ropeShadow;

    protected Pin pinToConnect;
    public void CalculateForPin(Pin pinToConnect, bool isFirst)
    {
        // Kept so that OnPinAttached, which the tween fires on completion, knows which pin to
        // notify.
        this.pinToConnect = pinToConnect;
        var targetPos = pinToConnect.transform.position;
        var dir = (transform.position - targetPos);
        // Only x and y are used, so any depth difference is ignored; an offset of (3, 4, z) gives
        // a height of 5.
        var height = Mathf.Sqrt(dir.x * dir.x + dir.y * dir.y);
        if (isFirst)
        {
            AnimateToPin(height);
            PlayRopeFling();
        }
        else
        {
            UpdateHeight(height);
        }
        var angle = Helper.AngleBetweenVector2(transform.position, targetPos);
        transform.rotation = Quaternion.Euler(0,0,angle-90);
    }
    protected virtual void PlayRopeFling()
    {
        if(IsPlayer)
            SoundManager.PlaySound(AudioTypes.RopeFling);
    }
    
    public virtual void Hide()
    {
        AnimateToCar();
    }

    public void AnimateToPin(float height)
    {
        animatedHeight = height;
        // Stopping the named tween first means a second fling cannot run two size tweens that both
        // drive UpdateHeight.
        iTween.StopByName(gameObject, "RopeSizeAnimation");
        iTween.ValueTo(gameObject, iTween.Hash("name", "RopeSizeAnimation", "from", spriteRenderer.size.y, "to", height, "time", .08f, "easetype", iTween.EaseType.easeOutSine, "onUpdate", "UpdateHeight", "oncomplete", "OnPinAttached"));
    }

    void Update(){
        // The shadow is placed 0.09 units below the rope every frame, so it follows the rope as it
        // moves.
        ropeShadow.transform.position = transform.position + (Vector3.down * .09f);
    }
    public virtual void OnPinAttached()
    {
        pinToConnect.RopeConnected();
    }

    public void AnimateToCar()
    {
        // Cancelling the tween here also stops a pending OnPinAttached from firing and a late
        // UpdateHeight from overwriting the zero height.
        iTween.StopByName(gameObject, "RopeSizeAnimation");
        UpdateHeight(0);
    }

    public void UpdateHeight(float height)
    {
        spriteRenderer.size = new Vector2(spriteRenderer.size.x, height);
        ropeShadow.size = new Vector2(ropeShadow.size.x, height);
    }
    public void ChangeSortingLayer(string sortingLayer)
    {
        spriteRenderer.sortingLayerName = sortingLayer;
        ropeShadow.sortingLayerName = sortingLayer;
    }
}
