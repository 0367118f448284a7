/*
 * Lets the user spin a displayed model by dragging horizontally, and plays a random animation on a
 * tap. Start ensures a trigger BoxCollider and a gravity-free Rigidbody exist, so that Unity
 * raises OnMouseDown and OnMouseUp on this object. OnMouseDown needs a camera from SetCamera; when
 * its ray hits, it records the starting rotation and mouse x. Update turns the model while
 * pressed, and OnMouseUp plays an animation only when no turn happened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PartnerInfoModelReaction : MonoBehaviour
{
    private Animator animator;

    private bool isPress;

    private bool hasRotate;

    private Vector3 modelCurrentRot = Vector3.zero;

    private float baseMouseX;

    private Camera rayCamera;

    private List<string> animatorActionNames = new List<string>();

    private void Start()
    {
        BoxCollider boxCollider = base.GetComponent<BoxCollider>();
        if (null == boxCollider)
        {
            boxCollider = base.gameObject.AddComponent<BoxCollider>();
        }
        // A box one unit high-centred and two units tall spans local y 0 to 2, covering a model
        // standing at its origin.
        boxCollider.center = new Vector3(0f, 1f, 0f);
        boxCollider.size = new Vector3(1f, 2f, 1f);
        boxCollider.isTrigger = true;
        Rigidbody rigidbody = base.GetComponent<Rigidbody>();
        if (null == rigidbody)
        {
            rigidbody = base.gameObject.AddComponent<Rigidbody>();
        }
        rigidbody.useGravity = false;
        animator = base.GetComponent<Animator>();
        this.animatorActionNames.Add(Assets.Scripts.Battle.Model.AnimStateName.Victory.ToString());
        this.animatorActionNames.Add(Assets.Scripts.Battle.Model.AnimStateName.MainSkill_01.ToString());
        this.animatorActionNames.Add(Assets.Scripts.Battle.Model.AnimStateName.Run.ToString());
        this.animatorActionNames.Add(Assets.Scripts.Battle.Model.AnimStateName.Down.ToString());
    }

    private void Update()
    {
        if (this.isPress)
        {
            float mouseX = Input.mousePosition.x;
            // Yaw changes one degree per pixel from the press point; dragging 30 pixels right
            // turns it by minus 30 degrees.
            Vector3 eulerAngles = new Vector3(this.modelCurrentRot.x, this.modelCurrentRot.y + (this.baseMouseX - mouseX), this.modelCurrentRot.z);
            if (this.baseMouseX - mouseX != 0)
            {
                this.hasRotate = true;
            }
            base.transform.eulerAngles = eulerAngles;
        }
    }

    public void SetCamera(Camera cam_)
    {
        this.rayCamera = cam_;
    }

    public void SwitchCollider(bool isOpenCollider_)
    {
        base.GetComponent<Collider>().enabled = isOpenCollider_;
    }

    private void OnMouseDown()
    {
        if (null == this.rayCamera)
        {
            return;
        }
        Ray ray = this.rayCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit raycastHit;
        // Only hits on this object's own collider within 150 units start a drag.
        bool isModelHit = base.GetComponent<Collider>().Raycast(ray, out raycastHit, 150f);
        if (isModelHit)
        {
            this.isPress = true;
            this.modelCurrentRot = base.transform.eulerAngles;
            this.baseMouseX = Input.mousePosition.x;
        }
    }
    
    private void OnMouseUp()
    {
        // A press released without any horizontal movement counts as a tap.
        if (this.isPress && !this.hasRotate)
        {
            this.PlayAnimation();
        }
        this.hasRotate = false;
        this.isPress = false;
    }

    private void PlayAnimation()
    {
        // The integer Random.Range excludes its maximum, so indices run from 0 to Count minus one.
        animator.Play(this.animatorActionNames[UnityEngine.Random.Range(0, this.animatorActionNames.Count)]);
    }
}
