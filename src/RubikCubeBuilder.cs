/*
 * Builds the visible shell of an xDim by yDim by zDim cuboid from colour-specific prefabs when the
 * object starts. Start walks integer grid cells around the top layer and then the bottom layer,
 * laying edge runs, corners, vertical edges and face interiors through CreateEdgeCube and
 * CreateFaceMidCubes. Each placement goes through InstantiatePrefab, which numbers the cubie,
 * turns its cell into a centred world position and adds the number to one rotation group per axis.
 * GetRotationGroups hands these groups to other code and returns null before Start has run.
 */
using UnityEngine;

public class RubikCubeBuilder : MonoBehaviour {
 
    /// <summary>
    /// Integer grid coordinate. Every operator returns a new instance, so adding to a parameter
    /// never changes the caller's vector.
    /// </summary>
    class iVector
    {
        public int ix, iy, iz;
        public iVector(int x, int y, int z)
        {
            ix = x;
            iy = y;
            iz = z;
        }
        public static iVector operator -(iVector v)
        {
            return new iVector(-v.ix, -v.iy, -v.iz);
        }
        public static iVector operator -(iVector v1, iVector v2)
        {
            return new iVector(v1.ix - v2.ix, v1.iy - v2.iy, v1.iz - v2.iz);
        }
        public static iVector operator +(iVector v1, iVector v2)
        {
            return new iVector(v1.ix + v2.ix, v1.iy + v2.iy, v1.iz + v2.iz);
        }
        public static iVector operator *(int scalar, iVector v)
        {
            return new iVector(scalar * v.ix, scalar * v.iy, scalar * v.iz);
        }
        public static iVector One()
        {
            return new iVector(1, 1, 1);
        }
        public static iVector Zero()
        {
            return new iVector(0, 0, 0);
        }

        public static readonly iVector forward = new iVector(0, 0, 1);
        public static readonly iVector right = new iVector(1, 0, 0);
        public static readonly iVector up = new iVector(0, 1, 0);

    }

    public GameObject  ybrCorner, yboCorner ,ygrCorner , ygoCorner, wbrCorner, wboCorner, wgrCorner, wgoCorner;
    public GameObject yrEdge, ygEdge, yoEdge, ybEdge, wrEdge, wgEdge, woEdge, wbEdge, rgEdge, ogEdge, obEdge, brEdge;
    public GameObject yMid, rMid, bMid, gMid, oMid, wMid;
    public Transform cubiesParent;
    public BoxCollider border, uxBorder;

    public int xDim, yDim, zDim;
    private float xMax, yMax, zMax;

    Vector3 cubiePosition= Vector3.zero;
    iVector iPosition = iVector.Zero();

    private int[][] rotationGroups;
    private int[] rgOffset;

    private int numCubes;

    void Start()
    {

        // Half the span between the outermost cell centres, used to centre the grid on the origin:
        // xDim 3 gives 1 and xDim 4 gives 1.5.
        xMax = xDim/2f - 0.5f;
        yMax = yDim/2f - 0.5f;
        zMax = zDim/2f - 0.5f;

        // One group per slice on each axis, ordered as x slices, then y slices, then z slices.
        int maxRots =  xDim + yDim + zDim;

        rgOffset = new int[maxRots];
        for (int i = 0; i < maxRots; i++)
        {
            rgOffset[i] = 0;
        }

        //Initialize rotation groups
        rotationGroups = new int[xDim + yDim + zDim][];
        // A slice across an axis has one slot per cell of the other two dimensions. Only surface
        // cubies are placed, so slots never reached by rgOffset stay 0.
        int rowsOnRotXAxis = yDim * zDim ;
        for (int i = 0; i < xDim; i++)
        {
            rotationGroups[i] = new int[rowsOnRotXAxis];
        }
        int rowsOnRotYAxis = xDim * zDim ;
        for (int i = 0; i < yDim; i++)
        {
            rotationGroups[xDim + i] = new int[rowsOnRotYAxis];
        }
        int rowsOnRotZAxis = xDim * yDim ;
        for (int i = 0; i < zDim; i++)
        {
            rotationGroups[xDim + yDim + i] = new int[rowsOnRotZAxis];
        }


        // Starts at the top-layer cell with x and z at 0. The fourth edge run ends back here and
        // places that corner, so each corner is created once.
        iPosition.ix = 0;
        iPosition.iy = yDim - 1;
        iPosition.iz = 0;     

        iPosition =  CreateEdgeCube(yrEdge, iPosition, iVector.forward, ybrCorner, zDim);
        // Vertical edges stop one cell above the bottom layer, whose edges and corners are added
        // by the second pass.
        CreateEdgeCube(brEdge, iPosition, -iVector.up, null, yDim);

        CreateFaceMidCubes(yMid, iPosition, -iVector.forward, iVector.right, zDim, xDim);
        CreateFaceMidCubes(bMid, iPosition, -iVector.up, iVector.right, yDim, xDim);
        CreateFaceMidCubes(rMid, iPosition, -iVector.up, -iVector.forward, yDim, zDim);

        iPosition = CreateEdgeCube(ybEdge, iPosition, iVector.right, yboCorner, xDim);
        CreateFaceMidCubes(oMid, iPosition, -iVector.up, -iVector.forward, yDim, zDim);
        CreateEdgeCube(obEdge, iPosition, -iVector.up, null, yDim);

        iPosition = CreateEdgeCube(yoEdge, iPosition, -iVector.forward, ygoCorner, zDim);
        CreateFaceMidCubes(gMid, iPosition, -iVector.right, -iVector.up, xDim, yDim);
        CreateEdgeCube(ogEdge, iPosition, -iVector.up, null, yDim);

        iPosition = CreateEdgeCube(ygEdge, iPosition, -iVector.right, ygrCorner , xDim);
        CreateEdgeCube(rgEdge, iPosition, -iVector.up, null, yDim);


        iPosition.iy = 0;
        iPosition.ix = 0;
        iPosition.iz = 0;

        iPosition = CreateEdgeCube(wrEdge, iPosition, iVector.forward, wbrCorner, zDim);
        CreateFaceMidCubes(wMid, iPosition, iVector.right, -iVector.forward, xDim, zDim);
        iPosition = CreateEdgeCube(wbEdge, iPosition, iVector.right, wboCorner, xDim);
        iPosition = CreateEdgeCube(woEdge, iPosition, -iVector.forward, wgoCorner, zDim);
        iPosition = CreateEdgeCube(wgEdge, iPosition, -iVector.right, wgrCorner , xDim);


        uxBorder.size = new Vector3(xDim, yDim, zDim);
        // The outer collider is one unit larger than the cube on each axis.
        border.size = new Vector3(xDim + 1, yDim + 1, zDim + 1);


        transform.rotation = Quaternion.Euler(-30f, -30f,0f);

    }

    iVector CreateEdgeCube(GameObject prefab, iVector iPos, iVector iAxis, GameObject cornerCubie, int dim)
    {
        // Steps off the starting cell, lays dim-2 edge cubies, and leaves iPos on the far cell,
        // where the corner goes (if one is given) and where the next run continues. For zDim 5
        // starting at z 0, edges land at z 1..3 and the corner at z 4.
        iPos += iAxis;

        for (int i = 0; i < dim-2; i++)
        {
            InstantiatePrefab(prefab, iPos, Quaternion.identity, transform);
            iPos += iAxis;           
        }

        if (cornerCubie != null)
        {
            InstantiatePrefab(cornerCubie, iPos, Quaternion.identity, transform);
        }

        return iPos;
    }


    void CreateFaceMidCubes(GameObject prefab, iVector iPos, iVector dir1, iVector dir2, int dim1, int dim2)
    {

        // Begins one step diagonally inward from the given corner cell and fills a (dim1-2) by
        // (dim2-2) block, which is that face's interior.
        iPos += (dir1 + dir2);       

        for (int i = 0; i < dim1-2; i++)
        {
            for (int j = 0; j < dim2-2; j++)
            {
                InstantiatePrefab(prefab, iPos + (j * dir2) + (i * dir1), Quaternion.identity, transform);
            }
        }
    }


    void InstantiatePrefab(GameObject prefab, iVector iPos, Quaternion rotation, Transform _parent)
    {
        // Incremented before use, so cubie numbers start at 1 and follow the call order in Start;
        // reordering those calls renumbers the cubies.
        numCubes++;

        ChangePositionVector(iPos);
        GameObject obj = Instantiate(prefab, cubiePosition, rotation, cubiesParent);
        obj.name = "RubikCube" + numCubes;

        // Grid coordinates serve as slice indices, shifted into the y and z ranges of the group
        // array.
        int xGroup = iPos.ix;
        int yGroup = xDim + iPos.iy;
        int zGroup = xDim + yDim + iPos.iz;

        rotationGroups[xGroup][rgOffset[xGroup]++] = numCubes;
        rotationGroups[yGroup][rgOffset[yGroup]++] = numCubes;
        rotationGroups[zGroup][rgOffset[zGroup]++] = numCubes;

    }

    void ChangePositionVector(iVector v)
    {
        // Writes into the shared cubiePosition field, which the Instantiate call that follows
        // reads.
        cubiePosition.x = -xMax + v.ix;
        cubiePosition.y = -yMax + v.iy;
        cubiePosition.z = -zMax + v.iz;
    }

    public int[][] GetRotationGroups()
    {
        return rotationGroups;
    }
}
