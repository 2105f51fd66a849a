/*
 * Wraps each behaviour change on a BehaviourController as a command object that stores its
 * arguments when constructed and passes them to the matching controller setter when Execute runs.
 * The alert command's first constructor works out the alert hex up front. It takes one step along
 * the hex line toward the target. For a creature party that cannot enter that hex, it takes the
 * enterable neighbour nearest the target instead, and with none it falls back to the owner's own
 * hex.
 */
using System.Linq;
using VALSAFEN;

namespace LogicEngine
{
    /// <summary>
    /// Behaviour Commands
    /// </summary>
    public class SetAlertBehaviourCommand : ICommand
    {
        BehaviourController _controller;
        /// <summary>
        /// Fixed at construction, so later moves of owner or target do not change where Execute
        /// sends the alert.
        /// </summary>
        HexCoord _target;
        public SetAlertBehaviourCommand(BehaviourController controller,ICanMove target)
        {
            this._controller = controller;
            // The second entry of the line is the hex used; a line with one entry or none, such as
            // owner and target on the same hex, falls back to the owner's coordinate.
            var line = HexUtils.GetLine(_controller.GetOwner().Coordinate, target.Coordinate);
            if (line.Count > 1)
            {
                this._target = line[1];
                if (_controller.GetOwner() is CreatureParty creatureParty && !creatureParty.CanMoveTo(_target))
                {
                    var neighbors = creatureParty.Coord.Neighbors().Where(coord => creatureParty.CanMoveTo(coord));

                    // Sorts enterable neighbours by hex distance to the target, nearest first;
                    // OrderBy is stable, so equal distances keep the order Neighbors gave.
                    var viableNeighbors = neighbors.Select(p => new { HexCoord = p, Distance = HexCoord.Distance(target.Coordinate, p) }).OrderBy(hexAndDistance => hexAndDistance.Distance).Select(hexAndDistance => hexAndDistance.HexCoord);
                    if (viableNeighbors.IsNullOrEmpty())
                    {
                        // With no enterable neighbour the party stays on its own hex.
                        this._target = _controller.GetOwner().Coordinate;
                        return;
                    }
                        
                    this._target = viableNeighbors.First();
                }
            }
            else
            {
                this._target = _controller.GetOwner().Coordinate;
            }
                
        }
        /// <summary>
        /// Takes the given hex as is, with no stepping or reachability check.
        /// </summary>
        public SetAlertBehaviourCommand(BehaviourController controller, HexCoord target)
        {
            this._controller = controller;
            this._target = target;

        }
        public override void Execute()
        {
            _controller.SetAlertBehaviour(_target);
        }

        public override bool CanExecute()
        {
            // Always reports executable, as do the other behaviour commands here.
            return true;
        }
    }
    public class SetAttackBehaviourCommand : ICommand
    {
        BehaviourController _controller;
        ICanMove _target;
        public SetAttackBehaviourCommand(BehaviourController controller, ICanMove target)
        {
            this._controller = controller;
            this._target = target;
        }
        
        public override void Execute()
        {
            _controller.SetAttackBehaviour(_target);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    public class SetFearBehaviourCommand : ICommand
    {
        BehaviourController _controller;
        public SetFearBehaviourCommand(BehaviourController controller)
        {
            this._controller = controller;
        }

        public override void Execute()
        {
            _controller.SetFearBehaviour();
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    public class SetOverrideBehaviourCommand : ICommand
    {
        BehaviourController _controller;
        OverrideBehaviour _overrideBehaviour;
        public SetOverrideBehaviourCommand(BehaviourController controller, OverrideBehaviour overrideBehaviour)
        {
            this._controller = controller;
            this._overrideBehaviour = overrideBehaviour;
        }

        public override void Execute()
        {
            _controller.SetOverrideBehaviour(_overrideBehaviour);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
