/*
 * Lets a hex coordinate be stored in a Priority_Queue FastPriorityQueue.
 */
using Priority_Queue;
 
namespace LogicEngine {
    public class HexCoordQueueNode : FastPriorityQueueNode {
        public HexCoord Coord;


    }
}
