/*
 * Fills a quad tree with Amount randomly placed test objects each time the component is enabled,
 * and has the tree draw itself as gizmos in the editor. Test objects sit on the XZ ground plane
 * and give the tree only their X and Z coordinates as a 2D position.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class QuadTreeTest : MonoBehaviour
{
    public int MaxSize = 10; 
    public int Amount = 1000;
    
    private QuadTree<TestObject> quadTree;

    public class TestObject : IQuadTreeObject
    {
        private Vector3 m_vPosition;

        public TestObject(Vector3 position)
        {
            m_vPosition = position;
        }

        public Vector2 GetPosition()
        {
            // Drops the height: world x stays x and world z becomes the 2D y.
            return new Vector2(m_vPosition.x, m_vPosition.z);
        }
    }

    void OnEnable()
    {
        // A fresh tree replaces the old one on every enable; the 2000-unit square centred on the
        // origin encloses the ±900 spawn range.
        quadTree = new QuadTree<TestObject>(MaxSize, new Rect(-1000, -1000, 2000, 2000));
        
        
        for (int i = 0; i < Amount; i++)
        {
            TestObject testObject = new TestObject(new Vector3(UnityEngine.Random.Range(-900f, 900f), 0, UnityEngine.Random.Range(-900f, 900f)));
        
            quadTree.Insert(testObject);
        }

        
    }

    void OnDrawGizmos()
    {
        if(quadTree != null)
            quadTree.DrawDebug();
    }
}
