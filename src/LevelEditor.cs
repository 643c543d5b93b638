using UnityEngine;
using System.Linq;

public class LevelEditor : Bs {

    public Terrain terrain                                      ;

    public void Start()                                         {
    }
    /// <summary>
    /// Stamps a round dent of sz by sz heightmap samples under pos, lowering the ground and
    /// painting alphamap layer 4 at the same spot.
    /// </summary>
    public void        Bum               (
	                  Vector3 pos                               ,
	                  int     sz  = 4                           ,
	                  bool    cop = true
	)                                                           {
        var data = terrain.terrainData                          ;
        RaycastHit hit                                          ;
        // The ray starts 100 units above pos and reaches 1000, so the dent is placed on the
        // terrain surface below or slightly above the given point.
        if (terrain.collider.Raycast(
                new Ray (pos + Vector3.up*100, Vector3.down*1000f)
                        , out hit                               ,
                        1000f                          
        )                                                       ) {
            int cx = Centre(hit.textureCoord.x, data.heightmapWidth, sz)   ;
            int cy = Centre(hit.textureCoord.y, data.heightmapHeight, sz)  ;
            // The alphamap has a resolution of its own, so the same spot has other samples there.
            int ax = Centre(hit.textureCoord.x, data.alphamapWidth, sz)    ;
            int ay = Centre(hit.textureCoord.y, data.alphamapHeight, sz)   ;

            // The patch is centred on the hit sample; with sz 4 it covers cx-2 to cx+1.
            float[,] heights = data.GetHeights(cx-sz/2, cy-sz/2, sz, sz)     ;
            var alphamaps = data.GetAlphamaps(ax-sz/2, ay-sz/2, sz, sz)   ;
            for (int ox = 0; ox < sz; ox++) { for (int oy = 0; oy < sz; oy++) {

                // Falloff is 0.6 at the centre and drops to zero where distance/sz reaches 0.6.
                // For sz 4, the corner (0,0) lies 2.83 away, giving 0.71, so falloff is 0.
                float falloff = Mathf.Max(0f, 0.6f - Vector2.Distance(new Vector2(ox,oy),new Vector2(sz,sz)/2)/sz);
                for (int c=0;c <5;c++) {
                    alphamaps[ ox , oy , c ]   -= falloff;
                }

                // Heights are normalised, so dividing by heightmapScale.y turns falloff*sz world units
                // into that scale.
                heights[ox,oy]              -= falloff / data.heightmapScale.y * sz;
                // Runs after the loop above, so layer 4 ends up equal to falloff rather than reduced by
                // it.
                alphamaps[ox , oy , 4]        = falloff;

            }}
            data.SetHeights(cx-sz/2, cy-sz/2, heights);
            data.SetAlphamaps(ax-sz/2, ay-sz/2, alphamaps);
            FixDirty(data) ;
        }
    }
    /// <summary>
    /// The sample under coord (0 to 1) of a map of that resolution, kept so that the sz by sz patch
    /// around it stays inside the map; at the border the patch is no longer centred.
    /// </summary>
    static int Centre(float coord, int resolution, int sz)           {
        return Mathf.Clamp((int) (coord * resolution), sz/2, resolution - sz + sz/2);
    }
    /// <summary>
    /// Calls the non-public SetBasemapDirty through reflection so the basemap reflects the new
    /// alphamaps.
    /// </summary>
    static void FixDirty(TerrainData   td)                          {
        td
        .GetType()
        .GetMethod( "SetBasemapDirty"                           ,
		System.Reflection
		      .BindingFlags
		      .NonPublic                                      |
		System.Reflection
		      .BindingFlags
		      .Instance                                       )
        .Invoke(td,new object[]{false})                         ;
    }
    public void Update()                                        {
        if(Input.GetMouseButton(0)) {
        }
        
    }
}
