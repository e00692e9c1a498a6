/*
 * Combines the world bounds of every renderer on this object and its descendants. From that box it
 * writes a camera extent and center into GameManager statics, with one formula for gameplay and
 * one for the title screen.
 */
using UnityEngine;

[System.Serializable]
public class boundsMaker : MonoBehaviour 
{
	private Bounds totalBounds;
	
	public void makeBounds () 
	{
		// Starts from this object's renderer or the first one found in the hierarchy, so the
		// hierarchy needs at least one renderer.
		if(renderer)totalBounds=gameObject.renderer.bounds;
		else
		{
			Renderer groundRenderer = (Renderer)gameObject.GetComponentInChildren(typeof(Renderer));
			totalBounds=groundRenderer.bounds;
		}
		AddChildrenToBounds(transform);
		
		float camAdjust=1;
		
		if(totalBounds.size.x>totalBounds.size.z)
		{
			// With x=60 and z=30, camAdjust is 2 and camBounds is 30-4=26. With x=30 and z=60, it
			// is 30+10=40.
			camAdjust=totalBounds.size.x/totalBounds.size.z;
			GameManager.camBounds=totalBounds.size.x/2-camAdjust*2;
		}
		else
		{
			camAdjust=totalBounds.size.z/totalBounds.size.x;
			GameManager.camBounds=totalBounds.size.z/2+camAdjust*5;
		}
		
		GameManager.camCenter=totalBounds.center;
	}
	
	
	public void makeBoundsTitle()
	{
		if(renderer)totalBounds=gameObject.renderer.bounds;
		else
		{
			Renderer groundRenderer = (Renderer)gameObject.GetComponentInChildren(typeof(Renderer));
			totalBounds=groundRenderer.bounds;	
		}
		
		AddChildrenToBounds(transform);
		
		if(totalBounds.size.x>totalBounds.size.z)
	    {
			GameManager.camBounds=totalBounds.size.x;    		
		}
		else
		{
			GameManager.camBounds=totalBounds.size.z+6;
		}
		
		// With x=40 and z=200, (200+6)/2=103 is clamped to 60.
		GameManager.camBounds=Mathf.Clamp((GameManager.camBounds/2),30,60);
		GameManager.camCenter=totalBounds.center;
	} 
	
	
   public void AddChildrenToBounds (Transform child) 
   {
      // Iterating a Transform yields its direct children. Recursion covers every deeper level.
      foreach (object ob in child) 
      {
      	 Transform c=ob as Transform;
         if (c.renderer)
         {
            // Adding both corners grows the box to contain the child's renderer bounds.
            this.totalBounds.Encapsulate(c.renderer.bounds.min);
            this.totalBounds.Encapsulate(c.renderer.bounds.max);
         }
         AddChildrenToBounds(c);
      }
      
   }
}    
