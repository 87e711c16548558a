/*
 * Builds a ribbon mesh from the local positions of child transforms, read in order as alternating
 * pairs of edge vertices. Consecutive triples form a triangle strip. U is 0 on even-index vertices
 * and 1 on odd ones, and V grows with the distance along the even-index chain. Vertices closer
 * than vertexMergeDistance are merged before the mesh is assigned.
 */
using UnityEngine;

public class MeshBuilder : MonoBehaviour
{
    public bool _killChilds = false;
    public float vertexMergeDistance = 10f;

    void Start()
    {
        var childCount = transform.childCount;
        // A strip of n vertices has n - 2 triangles, so 6 children give 4 triangles and 12
        // indices.
        var trigCount = ( childCount ) - 2;

        var vert = new Vector3[ childCount ];
        var uv = new Vector2[ childCount ];
        var tri = new int[ trigCount * 3 ];

        var i = 0;

        foreach( Transform t in transform )
        {            
            vert[ i ] = t.transform.localPosition;

            ++i;
        }

        float sumLenOdd = 0, sumLenEven = 0;

        // Totals the length of each edge chain so V can be normalized: with 6 children, sumLenOdd
        // = |v0-v2| + |v2-v4|.
        for( i = 0; i < childCount / 2 - 1; ++i )
        {
            sumLenOdd += ( vert[ i * 2 ] - vert[ ( i + 1 ) * 2 ] ).magnitude;
            sumLenEven += ( vert[ i * 2 + 1 ] - vert[ ( i + 1 ) * 2 + 1 ] ).magnitude;
        }

        float lenOdd = 0, lenEven = 0;

        uv[0] = new Vector2( 0, 0 );
        uv[1] = new Vector2( 1, 0 ); 
        
        for( i = 2; i < childCount - 1; i += 2 )
        {
            lenOdd += ( vert[ i ] - vert[ i - 2 ] ).magnitude;
            lenEven += ( vert[ i + 1 ] - vert[ i - 1 ] ).magnitude;

            // V is the fraction of the even chain covered so far and reaches 1 at its end; each
            // odd vertex copies its partner's V.
            uv[ i ] = new Vector2( 0, lenOdd / sumLenOdd );
            uv[ i + 1 ] = new Vector2( 1, uv[ i ].y );
        }

        for( i = 0; i < trigCount; ++i )
        {
            tri[ i * 3 ] = i;
            tri[ i * 3 + 1 ] = i + 1;
            tri[ i * 3 + 2 ] = i + 2;
        }

        // created mesh
        var mf = GetComponent<MeshFilter>();        
        
        var msh = new Mesh();

        if( vertexMergeDistance > 0 )
        {
            MergeVertices( ref vert, ref uv, ref tri, ref childCount, trigCount, vertexMergeDistance );
        }

        msh.vertices = vert;
        msh.uv = uv;
	    msh.triangles = tri;

        mf.mesh = msh;

        if( _killChilds )
        {
            foreach( Transform t in transform )
            {            
                // With _killChilds set, the marker children are removed after the mesh is built.
                Destroy( t.gameObject );            
            }
        }
    }

// Функция объединяющая вершины
int MergeVertices( ref Vector3[] v, ref Vector2[] tc, ref int[] indices, ref int numVerts, int numTris, float radius ) 
{
  int mergeCount = 0;
  float radiusSqr = radius * radius;
  
  for ( int i = 0; i < numVerts; ++i ) 
  {
    int iFirst = i;
    // The radius is positive here, so v[i] always matches itself; any other result is an earlier
    // vertex that lies close enough to merge.
    int iSecond = FindMergetVerts( v[i], v, radiusSqr );
     
    if ( (iSecond >= 0) && (iFirst != iSecond) ) 
    {
      // отсортируем индексы
      int maxVert = (iSecond > iFirst) ? iSecond : iFirst;
      int minVert = (iSecond < iFirst) ? iSecond : iFirst;
      // сдвинем вертексы и массивы текстурных коорднат обьдинив обе позиции
      v[minVert] = (v[minVert] + v[maxVert])/2;
      tc[minVert] = (tc[minVert] + tc[maxVert])/2;

      // т.к. вертекс что-будто удалили, счетчик вертексов сдвигается влево
      if ( maxVert <= i ) 
        --i;
      // поправим индексы
      for ( int j = 0; j < indices.Length; ++j ) 
      {
        // References to the removed vertex now point to the kept one, and higher indices drop by
        // one to follow the shift below.
        if ( indices[j] == maxVert ) 
          indices[j] = minVert;
        if ( indices[j] >= maxVert ) 
          indices[j] = indices[j] - 1;
      }

      //Декремент, в результате вертекса сдвинулись в позиции
      for ( int j = maxVert; j < numVerts-1; ++j ) 
      {
        v[j] = v[j+1];
        tc[j] = tc[j+1];
      }
      // декруживаем счечик вертексов
      numVerts = numVerts - 1;
      ++mergeCount;
    }
  }
  return mergeCount;
}

// функция ищет два совпадающих вертекса и возвращает индекс мегрящегося вертекса
// если не найдена пара, то возвращает -1
int FindMergetVerts( Vector3 pos, Vector3[] v, float radiusSqr ) 
{
  for ( int i = 0; i < v.Length; ++i ) 
  {
    if ( (pos-v[i]).sqrMagnitude < radiusSqr ) 
      return i;
  }
  return -1;
}
}
