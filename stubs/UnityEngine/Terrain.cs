// Stands in for the engine's terrain (UnityEngine.Terrain, TerrainData, SplatPrototype). Nothing
// is drawn; the data keeps its size, its heightmap and its alphamaps (painted texture weights).
namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; }
	}

	public class SplatPrototype
	{
		public Texture2D texture { get; set; }
		public Vector2 tileSize { get; set; } = new Vector2(15f, 15f);
	}

	public class TerrainData : Object
	{
		int m_HeightRes = 33;
		float[,] m_Heights = new float[33, 33];
		int m_AlphaRes = 16;
		SplatPrototype[] m_Splats = new SplatPrototype[0];
		float[,,] m_Alphamaps = new float[16, 16, 0];

		public Vector3 size { get; set; } = new Vector3(2000f, 600f, 2000f);

		/// <summary>Heightmap samples per side; setting it clears the heights.</summary>
		public int heightmapResolution
		{
			get { return m_HeightRes; }
			set { m_HeightRes = value; m_Heights = new float[value, value]; }
		}

		public int heightmapWidth { get { return m_HeightRes; } }
		public int heightmapHeight { get { return m_HeightRes; } }

		/// <summary>World size of one heightmap cell; y is the height of a sample of 1.</summary>
		public Vector3 heightmapScale
		{
			get { return new Vector3(size.x / (m_HeightRes - 1), size.y, size.z / (m_HeightRes - 1)); }
		}

		/// <summary>Samples [y, x] of the block, heights from 0 to 1.</summary>
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			float[,] result = new float[height, width];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					result[y, x] = m_Heights[yBase + y, xBase + x];
			return result;
		}

		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			for (int y = 0; y < heights.GetLength(0); y++)
				for (int x = 0; x < heights.GetLength(1); x++)
					m_Heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
		}

		public SplatPrototype[] splatPrototypes
		{
			get { return (SplatPrototype[])m_Splats.Clone(); }
			set { m_Splats = value != null ? (SplatPrototype[])value.Clone() : new SplatPrototype[0]; m_Alphamaps = new float[m_AlphaRes, m_AlphaRes, m_Splats.Length]; }
		}

		public int alphamapLayers { get { return m_Splats.Length; } }

		/// <summary>Alphamap samples per side; setting it clears the alphamaps.</summary>
		public int alphamapResolution
		{
			get { return m_AlphaRes; }
			set { m_AlphaRes = value; m_Alphamaps = new float[value, value, m_Splats.Length]; }
		}

		public int alphamapWidth { get { return m_AlphaRes; } }
		public int alphamapHeight { get { return m_AlphaRes; } }

		/// <summary>Weights [y, x, layer] of the block.</summary>
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			int layers = m_Splats.Length;
			float[,,] result = new float[height, width, layers];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < layers; l++)
						result[j, i, l] = m_Alphamaps[y + j, x + i, l];
			return result;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			for (int j = 0; j < map.GetLength(0); j++)
				for (int i = 0; i < map.GetLength(1); i++)
					for (int l = 0; l < map.GetLength(2); l++)
						m_Alphamaps[y + j, x + i, l] = map[j, i, l];
		}

		// The engine rebuilds its base texture from the alphamaps here; there is none to rebuild.
		// The game calls it by reflection.
		void SetBasemapDirty(bool dirty)
		{
		}
	}
}
