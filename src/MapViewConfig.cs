/*
 * Holds the settings for one map view: which map and view type, on-screen size, texture size, zoom
 * limits, icon and text scale, offsets, UV scale, follow mode, image names, world placement,
 * pathfinding image size and scale, and flip mode. It is a plain property bag with no behavior of
 * its own apart from Clone. The flip mode is passed to the background and area meshes when Obf_jA
 * creates them. The whole object is handed by reference to the text mesh. Each setter stores its
 * value as given, with no range or consistency checks.
 */
using UnityEngine;
using XLua;

    [LuaWhiteList]
    public class MapViewConfig
	{
	/// <summary>
	/// Zero until set; nothing here checks that it names a real map.
	/// </summary>
	private int mMapId = 0;
    public int MapId
    {
        get
		    {
			      return mMapId;
		    }
		    set
		    {
			      mMapId = value;
		    }
    }

	  private MapViewType mViewType;
    public MapViewType ViewType
    {
        get
		    {
			      return mViewType;
		    }
		    set
		    {
			      mViewType = value;
		    }
    }

	  /// <summary>
	  /// Width and height default to a 212 × 212 square. They are independent of TextureSize, which
	  /// defaults to 512 × 512.
	  /// </summary>
	  private float mMapWidth = 212f;
    public float MapWidth
    {
        get
		    {
			      return mMapWidth;
		    }
		    set
		    {
			      mMapWidth = value;
		    }
    }

	  private float mMapHeight = 212f;
    public float MapHeight
    {
        get
		    {
			      return mMapHeight;
		    }
		    set
		    {
			      mMapHeight = value;
		    }
    }

	  private Vector2Int mTextureSize = new Vector2Int(512, 512);
    public Vector2Int TextureSize
    {
        get
		    {
			      return mTextureSize;
		    }
		    set
		    {
			      mTextureSize = value;
		    }
    }

	  /// <summary>
	  /// Stored as given; nothing in this class compares it with MaxScale, so callers must keep
	  /// MinScale ≤ MaxScale themselves.
	  /// </summary>
	  private float mMinScale = 0.1f;
    public float MinScale
    {
        get
		    {
			      return mMinScale;
		    }
		    set
		    {
			      mMinScale = value;
		    }
    }
	  private float mMaxScale = 5f;
    public float MaxScale
    {
        get
		    {
			      return mMaxScale;
		    }
		    set
		    {
			      mMaxScale = value;
		    }
    }
	  private float mZoomSpeed = 1f;
    public float ZoomSpeed
    {
        get
		    {
			      return mZoomSpeed;
		    }
		    set
		    {
			      mZoomSpeed = value;
		    }
    }
	  private float mIconScale = 1f;
    public float IconScale
    {
        get
		    {
			      return mIconScale;
		    }
		    set
		    {
			      mIconScale = value;
		    }
    }
	  private float mTextScale = 1f;
    public float TextScale
    {
        get
		    {
			      return mTextScale;
		    }
		    set
		    {
			      mTextScale = value;
		    }
    }
	  /// <summary>
	  /// OffsetX and OffsetY have no initializer, so they start at 0, the same as the follow
	  /// offsets below.
	  /// </summary>
	  private float mOffsetX;
    public float OffsetX
    {
        get
		    {
			      return mOffsetX;
		    }
		    set
		    {
			      mOffsetX = value;
		    }
    }

	  private float mOffsetY;
    public float OffsetY
    {
        get
		    {
			      return mOffsetY;
		    }
		    set
		    {
			      mOffsetY = value;
		    }
    }

	  /// <summary>
	  /// A UV scale of 1 on each axis leaves texture coordinates unchanged.
	  /// </summary>
	  private float mUvScaleX = 1f;
    public float UvScaleX
    {
        get
		    {
			      return mUvScaleX;
		    }
		    set
		    {
			      mUvScaleX = value;
		    }
    }

	  private float mUvScaleY = 1f;
    public float UvScaleY
    {
        get
		    {
			      return mUvScaleY;
		    }
		    set
		    {
			      mUvScaleY = value;
		    }
    }

	  /// <summary>
	  /// Without an initializer this field holds the enum's zero value.
	  /// </summary>
	  private MapFollowType mFollowType;
    public MapFollowType FollowType
    {
        get
		    {
			      return mFollowType;
		    }
		    set
		    {
			      mFollowType = value;
		    }
    }
	  private float mFollowOffsetX = 0;
    public float FollowOffsetX
    {
        get
		    {
			      return mFollowOffsetX;
		    }
		    set
		    {
			      mFollowOffsetX = value;
		    }
    }
	  private float mFollowOffsetY = 0;
    public float FollowOffsetY
    {
        get
		    {
			      return mFollowOffsetY;
		    }
		    set
		    {
			      mFollowOffsetY = value;
		    }
    }

	    /// <summary>
	    /// Defaults to a fixed file name, while BgImage defaults to an empty string.
	    /// </summary>
	    private string mPathfindImage = "sc_prontera_001_pathfind.png";
        public string PathfindImage
        {
            get
		        {
			          return mPathfindImage;
		        }
		        set
		        {
			          mPathfindImage = value;
		        }
        }

	    private string mBgImage = "";
        public string BgImage
        {
            get
		        {
			          return mBgImage;
		        }
		        set
		        {
			          mBgImage = value;
		        }
        }

	    /// <summary>
	    /// The world origin defaults to Vector3.zero, the rotation to no rotation, and the
	    /// world-to-map matrix to identity, so by default world and map coordinates coincide.
	    /// </summary>
	    private Vector3 mWorldOrigin = Vector3.zero;
        public Vector3 WorldOrigin
        {
            get
		        {
			          return mWorldOrigin;
		        }
		        set
		        {
			          mWorldOrigin = value;
		        }
        }

	    private Quaternion mWorldRotation = Quaternion.identity;
        public Quaternion WorldRotation
        {
            get
		        {
			          return mWorldRotation;
		        }
		        set
		        {
			          mWorldRotation = value;
		        }
        }

	    /// <summary>
	    /// The matrix is stored as given; nothing here keeps it consistent with WorldOrigin or
	    /// WorldRotation.
	    /// </summary>
	    private Matrix4x4 mWorldToMapMatrix = Matrix4x4.identity;
        public Matrix4x4 WorldToMapMatrix
        {
            get
		        {
			          return mWorldToMapMatrix;
		        }
		        set
		        {
			          mWorldToMapMatrix = value;
		        }
        }

	  /// <summary>
	  /// The pathfinding size defaults to 1024 × 1024 and is separate from TextureSize.
	  /// </summary>
	  private int mPathfindWidth = 1024;
    public int PathfindWidth
    {
        get
		    {
			      return mPathfindWidth;
		    }
		    set
		    {
			      mPathfindWidth = value;
		    }
    }
	  private int mPathfindHeight = 1024;
    public int PathfindHeight
    {
        get
		    {
			      return mPathfindHeight;
		    }
		    set
		    {
			      mPathfindHeight = value;
		    }
    }

	  private float mPathfindScaleX = 1f;
    public float PathfindScaleX
    {
        get
		    {
			      return mPathfindScaleX;
		    }
		    set
		    {
			      mPathfindScaleX = value;
		    }
    }
	  private float mPathfindScaleY = 1f;
    public float PathfindScaleY
    {
        get
		    {
			      return mPathfindScaleY;
		    }
		    set
		    {
			      mPathfindScaleY = value;
		    }
    }

	  /// <summary>
	  /// Obf_jA reads this when it builds the background and area meshes and passes it to
	  /// Map_KHD_Mesh.SetFlip. Without an initializer it holds the enum's zero value.
	  /// </summary>
	  private MapFlipType mFlipType;
    public MapFlipType FlipType
    {
        get
		    {
			      return mFlipType;
		    }
		    set
		    {
			      mFlipType = value;
		    }
    }

	  /// <summary>
	  /// Copies every one of the 27 properties into a new instance. The Unity vector, quaternion
	  /// and matrix structs are copied by value, and strings are immutable, so editing the copy's
	  /// vector, matrix or string properties leaves the original untouched. A property added to the
	  /// class must also be added here, or clones will silently get its default.
	  /// </summary>
	  public MapViewConfig Clone()
	  {
		return new MapViewConfig
		{
		MapId = this.MapId,
			ViewType = this.ViewType,
			MapWidth = this.MapWidth,
			MapHeight = this.MapHeight,
			TextureSize = this.TextureSize,
			MinScale = this.MinScale,
			MaxScale = this.MaxScale,
			ZoomSpeed = this.ZoomSpeed,
			IconScale = this.IconScale,
			TextScale = this.TextScale,
			OffsetX = this.OffsetX,
			OffsetY = this.OffsetY,
			UvScaleX = this.UvScaleX,
			UvScaleY = this.UvScaleY,
			FollowType = this.FollowType,
			FollowOffsetX = this.FollowOffsetX,
			FollowOffsetY = this.FollowOffsetY,
			PathfindImage = this.PathfindImage,
			BgImage = this.BgImage,
				WorldOrigin = this.WorldOrigin,
				WorldRotation = this.WorldRotation,
				WorldToMapMatrix = this.WorldToMapMatrix,
			PathfindWidth = this.PathfindWidth,
			PathfindHeight = this.PathfindHeight,
			PathfindScaleX = this.PathfindScaleX,
			PathfindScaleY = this.PathfindScaleY,
			FlipType = this.FlipType
		};
	  }
	}
