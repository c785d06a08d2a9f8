using UnityEngine;

public class TogglePlatform : MonoBehaviour {
    public float speed;

    //these are for when you want the node connectors to move properly - treats them as moving connectors
    public Transform root;
    /// <summary>
    /// Node connectors are spaced evenly between root and the platform by AdjustNodes.
    /// </summary>
    public Transform[] connectors;

    //if the platform has no connectors, so no nodes dont drop it, source: https://forum.unity.com/threads/object-falls-through-moving-platform-post-moving-rigidbody-trigger-removal.318210/
    public Transform defaultPosition;
    public Transform altPosition;

    /// <summary>
    /// bDefault and bAltPosition are mutually exclusive once set, and each latch makes Update
    /// trigger once per form change.
    /// </summary>
    bool bDefault; //use default position flag
    bool bAltPosition; //use alt position flag
    bool bActive; //activation flag

    #region update engine

    /// <summary>
    /// Only decides the target; the actual movement happens in FixedUpdate.
    /// </summary>
    private void Update()
    {
        //send mesh back to default position while the character is in normal form
        if (CharAttrib.cAttrib.GetBNormal() && !bDefault)
        {
            bActive = true; //activate platform
            bDefault = true; //use default position
            bAltPosition = false; //dont use alt position
        }
        //send mesh towards alt position while the character is not in normal form
        else if (!CharAttrib.cAttrib.GetBNormal() && !bAltPosition)
        {
            bActive = true; //activate platform
            bAltPosition = true; //use alt position
            bDefault = false; //dont use default position
        }
    }

    //do not use update, my platform uses rigidbodies, the update engine can't calculate it smoothly
    private void FixedUpdate()
    {
        // bActive is cleared once the platform is within 0.01 units of its target.
        if (bActive)
        {
            MovePlatform(); //move the platform when activated
        }
    }
    #endregion

    #region custom functions
    //adjusts the position of each node
    void AdjustNodes()
    {
        //get the distance between this platform and the central node
        float distFromRoot = (Vector3.Distance(this.transform.position, root.position)) / connectors.Length;

        //get the direction of the platform to the root
        Vector3 directionFromRoot = Vector3.Normalize(this.transform.position - root.position);

        //update the position of each node
        for (int i = 0; i < connectors.Length; i++)
        {
            // Node i sits i steps along the line; for example, a distance of 6 with 3 connectors
            // puts nodes at 0, 2 and 4 from the root.
            connectors[i].position = root.position + (distFromRoot * directionFromRoot * i);
        }
    }

    //moves the platform - never put physics on nodes, must be empty objects
    void MovePlatform()
    {
        //default position flag is on
        if (bDefault){
            //if the platform is not close to its default position, keep moving
            if (Vector3.Distance(this.transform.position, defaultPosition.position) > .01f)
            {
                //move to the default position over time, equally on each axis
                this.transform.position = Vector3.Lerp(this.transform.position, defaultPosition.position, Time.fixedDeltaTime * speed);
                //adjust all nodes equally, repeat until this function is false
                AdjustNodes();
            }
            else
            {
                //stop the platform
                bActive = false;
            }
        }
        //alt position flag is on
        else if (bAltPosition){
            //if the platform is not close to its alt position, keep moving
            if (Vector3.Distance(this.transform.position, altPosition.position) > .01f)
            {
                //move to the alt position over time, equally on each axis
                this.transform.position = Vector3.Lerp(this.transform.position, altPosition.position, Time.fixedDeltaTime * speed);
                //adjust all nodes equally, repeat until this function is false
                AdjustNodes();
            }
            else
            {
                //stop the platform
                bActive = false;
            }
        }
    }
    #endregion
}
