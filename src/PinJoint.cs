/*
 * Pooled HingeJoint2D holder that pins a car's Rigidbody2D; detaching returns it to the pool, and
 * CleanUp clears the connected body.
 */
using GarnoNo;
using UnityEngine;

public class PinJoint : PoolableObject
{
  private HingeJoint2D _pinJoint;

  protected HingeJoint2D pinJoint => _pinJoint != null ? _pinJoint : (_pinJoint = GetComponent<HingeJoint2D>());

  public override void CleanUp()
  {
    pinJoint.connectedBody = null;
  }

  public override void Init()
  {
  }

  public void AttachToJoint(Rigidbody2D carBody)
  {
    pinJoint.connectedBody = carBody;
  }

  public void DetachFromJoint()
  {
    Deactivate();
  }
}
