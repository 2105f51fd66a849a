/*
 * Decides how a creature party moves each turn and persists that decision. SetOwner binds the
 * controller to a party and picks a behaviour pattern from its members. NewTurn counts down a
 * timed override and re-evaluates the movement type; the evaluation queues commands on the game
 * logic, and the Set* methods those commands reach apply the change and raise OnNewBehaviour.
 * GetBehaviour then maps the effective type to one of the held behaviour objects. The rest of the
 * class copies the override, the movement type and four behaviour objects, and saves or restores
 * them as packed dictionaries, plain or keyed binary, a tagged item stream, or a tagged string
 * with mod patching; the binary, item-stream and string writers emit each shared nested object
 * once and refer to it later by hash, and refer to registered static objects by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Serialization;

#pragma warning disable 0618
namespace LogicEngine
{
	public class BehaviourController : IPackable, IClonable
	{
		/// <summary>
		/// Raised by NewTurn with the expiring override just before the controller drops it, so
		/// listeners still see which override ended.
		/// </summary>
		public static Action<OverrideBehaviour> StopPartyBehaviour;
		/// <summary>
		/// Raised with the new type by the Set* methods only when the type actually changes, and by
		/// SetOverrideBehaviour whenever a different override is installed.
		/// </summary>
		public static Action<eMoveBehaviour> OnNewBehaviour;

		/// <summary>
		/// Holds the result of the last GetTarget scan; it is reset to null at the start of every
		/// scan.
		/// </summary>
		private ICanMove? _target;

		/// <summary>
		/// None of the copy or persistence paths below touch the owner, so a restored or cloned
		/// controller needs SetOwner before GetBehaviour or any target check, which all go through
		/// _creatureParty.
		/// </summary>
		[NonSerialized]
		private ICanMove? _owner;

		/// <summary>
		/// Chosen by SetOwner and used only to pick which Update* routine runs; like the owner, it
		/// is neither copied nor persisted.
		/// </summary>
		private eBehaviourPattern _behaviourPattern;

		/// <summary>
		/// Fired only by the parameterless constructor; the copy constructor does not raise it.
		/// </summary>
		public static Action<BehaviourController>? OnObjectCreated;

		/// <summary>
		/// Pack_Num is this controller's entry number in the pack list and Pack_ID the pack pass
		/// that wrote it; Pack compares Pack_ID with the current pass to emit a back-reference
		/// instead of a second entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public BehaviourController PrototypeObject;
		/// <summary>
		/// Static id returned through Static_ObjectID; when nonzero and registered in
		/// ClassCreator.StaticObjects, Pack writes a reference instead of the fields. Deserialize
		/// sets it when asked to load a static object.
		/// </summary>
		public long BehaviourController_ObjectID;

		/// <summary>
		/// Field readers for the keyed binary format, keyed by the field hash strings that
		/// SerializeBinVersionSafe writes; the static constructor registers every reader under two
		/// keys so a field can still be matched when one of them no longer lines up.
		/// </summary>
		private static Dictionary<string, DReadBehaviourControllerField> ReadField;

		public OverrideBehaviour OverrideBehaviour;
		public eMoveBehaviour MoveBehaviourType;

		/// <summary>
		/// Zero means not yet assigned; HashID fills it lazily.
		/// </summary>
		private int hashID;

		/// <summary>
		/// Never copied, cleared or persisted; GetBehaviour re-centres it on the party's base
		/// coordinate before every use.
		/// </summary>
		private AreaPatrolBehavior _areaPatrolBehavior = new AreaPatrolBehavior();
		private int _areaRadius = 5;
		public AttackBehaviour _attackBehaviour = new AttackBehaviour();
		public FearBehaviour _fearBehaviour = new FearBehaviour();
		public TargetBehaviour _alertBehaviour = new TargetBehaviour();
		public ReturnBehaviour _returnBehaviour = new ReturnBehaviour();

		private delegate void DReadBehaviourControllerField(GBufferReader br, BehaviourController obj);

		/// <summary>
		/// Plain cast of _owner; because SetOwner only accepts a CreatureParty, this is either that
		/// party or null before SetOwner, in which case any member access through it throws.
		/// </summary>
		private CreatureParty _creatureParty => (CreatureParty) _owner;

		/// <summary>
		/// Re-read from the party on every access, so a change in visibility range takes effect on
		/// the next target check.
		/// </summary>
		private int _attackRadius => _creatureParty.GetVisibilityRange();

		public ICanMove GetOwner()
		{
			return _owner;
		}

		/// <summary>
		/// Starts from Aggressive and adopts the behaviour of the first Creature member whose type
		/// differs from it; other members are skipped, and an empty party stays Aggressive.
		/// Example: creature behaviours [Aggressive, Cowardly, Neutral] yield Cowardly.
		/// </summary>
		public void SetOwner(CreatureParty owner)
		{
			_owner = owner;
			_behaviourPattern = eBehaviourPattern.Aggressive;
			foreach (IPartyMember it in _creatureParty.Members)
			{
				if (it is Creature creature)
				{
					if (creature.Type.Behaviour != _behaviourPattern)
					{
						_behaviourPattern = creature.Type.Behaviour;
						// Too first creature with another behavior!
						return;
					}
				}
			}
		}

		/// <summary>
		/// Ticks the override first so an expiring one is gone before the normal pattern runs in
		/// the same turn. Example: Duration 2 becomes 1 after one turn; the next turn reaches 0,
		/// raises StopPartyBehaviour, clears it, and the owner's pattern takes over at once.
		/// </summary>
		public void NewTurn()
		{
			if (OverrideBehaviour != null)
			{
				OverrideBehaviour.Duration--;
				if (OverrideBehaviour.Duration <= 0)
				{
					StopPartyBehaviour?.Invoke(OverrideBehaviour);
					OverrideBehaviour = null;
				}
			}

			UpdateMoveBehaviourType(newTurn: true);
		}
        
		// New Behaviours
		public eMoveBehaviour GetMoveBehaviourType()
		{
			// An active override always wins over the stored type.
			if (OverrideBehaviour == null)
			{
				return MoveBehaviourType;
			}
			return OverrideBehaviour.Behaviour;
		}

		/// <summary>
		/// Writes the effective type back into MoveBehaviourType, so after this call the stored
		/// type mirrors any override. None, RandomWandering, Protection and Return all map to the
		/// area patrol object; Fear, Target and Attack use their own objects; an unlisted value
		/// returns null. Requires an owner because the patrol centre comes from the party.
		/// </summary>
		public MoveBehaviour GetBehaviour()
		{
			MoveBehaviour? behaviour = null;
			MoveBehaviourType = GetMoveBehaviourType();
			// Re-centred on every call so the patrol area follows the party's current base
			// coordinate.
			_areaPatrolBehavior.SetCenter(_creatureParty.BaseCoordinate);
			switch (MoveBehaviourType)
			{
				case eMoveBehaviour.None:
					behaviour = _areaPatrolBehavior;
					break;

				case eMoveBehaviour.RandomWandering:
					behaviour = _areaPatrolBehavior;
					break;

				case eMoveBehaviour.Protection:
					behaviour = _areaPatrolBehavior;
					break;

				case eMoveBehaviour.Fear:
					behaviour = _fearBehaviour;

					break;

				case eMoveBehaviour.Target:
					behaviour = _alertBehaviour;
					break;

				case eMoveBehaviour.Return:
					behaviour = _areaPatrolBehavior;
					break;

				case eMoveBehaviour.Attack:
					behaviour = _attackBehaviour;
					break;

				default:
					break;
			}
			return behaviour;
		}

		/// <summary>
		/// Scans every player party and keeps the last allowed one in map order, not the nearest.
		/// Example: parties A and B both pass IsTargetAllowed, so B is returned; if none pass,
		/// null.
		/// </summary>
		private ICanMove? GetTarget()
		{
			_target = null;
			foreach (Party target in SM.Game.Map.PlayerParties)
			{
				if (IsTargetAllowed(target))
				{
					_target = target;
				}
			}
			return _target;
		}

		/// <summary>
		/// A target passes when it exists, is not a destroyed party, lies within the owner's
		/// visibility range in hex distance, stays within range after scaling that distance by the
		/// worst vision difficulty of dangers on the target's cell, and is reachable under the
		/// owner's biome rules.
		/// </summary>
		private bool IsTargetAllowed(ICanMove target)
		{
			if (target == null)
			{
				return false;
			}
			if (target is Party party && party.IsDestroyed)
			{
				return false;
			}

			int distance = HexCoord.Distance(target.Coordinate, _creatureParty.Coordinate);
			if (distance > _attackRadius)
			{
				return false;
			}
			// Starts at 1 so dangers with a difficulty of 1 or less never shrink the range.
			// Example: visibility 5, distance 3, worst difficulty 2 gives 6 > 5 and the target is
			// rejected; at distance 2 it gives 4 and passes.
			float realDist = 1;
			foreach (Danger danger in MapUtils.CoordData(target.Coordinate).Dangers)
			{
				if (danger.Type.GetVisionDifficulty() > realDist)
				{
					realDist = danger.Type.GetVisionDifficulty();
				}
			}
			if (realDist != 1 && HexCoord.Distance(target.Coordinate, _creatureParty.Coordinate) * realDist > _attackRadius)
			{
				return false;
			}
			// An owner with no biome list, or an empty one, is treated as able to reach any cell.
			if (_owner.Biomes == null || _owner.Biomes.Count==0)
			{
				return true;
			}
			return _owner.CanMoveTo(target.Coordinate);
		}

		/// <summary>
		/// With an override, the stored type just mirrors it. Protection is left alone by the
		/// pattern logic; it changes only when an override or a direct Set* call replaces it. The
		/// pattern routines only queue commands, so the type changes when the game logic runs them,
		/// not inside this call.
		/// </summary>
		public void UpdateMoveBehaviourType(bool newTurn = false)
		{
			if (OverrideBehaviour != null)
			{
				MoveBehaviourType = OverrideBehaviour.Behaviour;
				return;
			}
			if (MoveBehaviourType == eMoveBehaviour.Protection)
			{
				return;
			}
			switch (_behaviourPattern)
			{
				case eBehaviourPattern.Aggressive:
					UpdateAgressiveType(newTurn);
					break;
				case eBehaviourPattern.Neutral:
					UpdateNeutralType();
					break;
				case eBehaviourPattern.Cowardly:
					UpdateCowardlyType();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// On a new turn: with no target, Attack turns to alerting toward the remembered party if
		/// it stands elsewhere, and Target falls back to default; with a target, None turns to
		/// alert and every other type to attack. Between turns: with no target, Attack turns to
		/// alert toward the remembered party or the owner's own cell; with a target, any non-Attack
		/// type turns to alert. Example: a party in None spots a player, goes to Target that turn,
		/// and escalates to Attack only on the next new turn if the player is still allowed.
		/// </summary>
		private void UpdateAgressiveType(bool newTurn)
		{
			ICanMove? target = GetTarget();
			if (newTurn)
			{
				if (target == null)
				{
					if (MoveBehaviourType == eMoveBehaviour.Attack)
					{
						if (_attackBehaviour.TargetParty != null && _owner.Coordinate != _attackBehaviour.TargetParty.Coord)
						{
							SM.GameLogic.AddCommand(new SetAlertBehaviourCommand(this, _attackBehaviour.TargetParty));
						}
					}
					else if (MoveBehaviourType == eMoveBehaviour.Target)
					{
						SM.GameLogic.AddCommand(new SetDefaultBehaviourCommand(this));
					}
				}
				else
				{
					if (MoveBehaviourType == eMoveBehaviour.None)
					{
						SM.GameLogic.AddCommand(new SetAlertBehaviourCommand(this, target));
					}
					else
					{
						SM.GameLogic.AddCommand(new SetAttackBehaviourCommand(this, target));
					}
				}
			}
			else
			{
				if (target == null)
				{
					if (MoveBehaviourType == eMoveBehaviour.Attack)
					{
						// TargetParty is null-checked here as in the new-turn branch above, since
						// a controller can be left in Attack with no target party.
						if (_attackBehaviour.TargetParty!=null && _owner.Coordinate != _attackBehaviour.TargetParty.Coord)
						{
							SM.GameLogic.AddCommand(new SetAlertBehaviourCommand(this, _attackBehaviour.TargetParty));
						}
						else
						{
							SM.GameLogic.AddCommand(new SetAlertBehaviourCommand(this, _owner.Coordinate));
						}
					}
				}
				else
				{
					if (MoveBehaviourType != eMoveBehaviour.Attack)
					{
						SM.GameLogic.AddCommand(new SetAlertBehaviourCommand(this, target));
					}
				}
			}
		}

		/// <summary>
		/// Neutral parties ask for the default type on every update, undoing any Target, Fear or
		/// Attack set earlier.
		/// </summary>
		private void UpdateNeutralType()
		{
			SM.GameLogic.AddCommand(new SetDefaultBehaviourCommand(this));
		}

		/// <summary>
		/// Cowardly parties flee whenever any allowed target exists and return to default
		/// otherwise.
		/// </summary>
		private void UpdateCowardlyType()
		{
			if (GetTarget() != null)
			{
				SM.GameLogic.AddCommand(new SetFearBehaviourCommand(this));
			}
			else
			{
				SM.GameLogic.AddCommand(new SetDefaultBehaviourCommand(this));
			}
		}

		/// <summary>
		/// The event fires only on a change of type, but the alert coordinate is replaced on every
		/// call, so repeated alerts retarget without a new event.
		/// </summary>
		public void SetAlertBehaviour(HexCoord coord)
		{
			if (MoveBehaviourType != eMoveBehaviour.Target)
			{
				OnNewBehaviour?.Invoke(eMoveBehaviour.Target);
			}

			MoveBehaviourType = eMoveBehaviour.Target;
			_alertBehaviour.Target = coord;
		}

		/// <summary>
		/// None is the default; GetBehaviour maps it to area patrol.
		/// </summary>
		public void SetDefaultBehaviour()
		{
			const eMoveBehaviour DefaultBehavior = eMoveBehaviour.None;
			if (MoveBehaviourType != DefaultBehavior)
			{
				OnNewBehaviour?.Invoke(DefaultBehavior);
			}

			MoveBehaviourType = DefaultBehavior;
		}

		public void SetFearBehaviour()
		{
			if (MoveBehaviourType != eMoveBehaviour.Fear)
			{
				OnNewBehaviour?.Invoke(eMoveBehaviour.Fear);
			}

			MoveBehaviourType = eMoveBehaviour.Fear;
		}

		public void SetProtectionBehaviour()
		{
			if (MoveBehaviourType != eMoveBehaviour.Protection)
			{
				OnNewBehaviour?.Invoke(eMoveBehaviour.Protection);
			}

			MoveBehaviourType = eMoveBehaviour.Protection;
		}

		/// <summary>
		/// The target is cast to Party: null is stored as null, while any other non-Party mover
		/// throws after the event has already fired.
		/// </summary>
		public void SetAttackBehaviour(ICanMove target)
		{
			if (MoveBehaviourType != eMoveBehaviour.Attack)
			{
				OnNewBehaviour?.Invoke(eMoveBehaviour.Attack);
			}

			_attackBehaviour.TargetParty =(Party) target;
			MoveBehaviourType = eMoveBehaviour.Attack;
		}

		/// <summary>
		/// Re-applying the behaviour already under override adds durations and discards the
		/// argument without raising an event. Example: active Fear with 3 turns plus a new Fear of
		/// 2 gives 5. Any other override replaces the current one and always raises OnNewBehaviour.
		/// The closing update then just mirrors the override into MoveBehaviourType.
		/// </summary>
		public void SetOverrideBehaviour(OverrideBehaviour overrideBehaviour)
		{
			if (OverrideBehaviour!=null && OverrideBehaviour.Behaviour == overrideBehaviour.Behaviour)
			{
				OverrideBehaviour.Duration += overrideBehaviour.Duration;
			}
			else
			{
				OnNewBehaviour?.Invoke(overrideBehaviour.Behaviour);
				OverrideBehaviour = overrideBehaviour;
				if (OverrideBehaviour != null)
				{
					MoveBehaviourType = OverrideBehaviour.Behaviour;
				}
			}
			UpdateMoveBehaviourType();
		}

		public string EditorObjectName { get; set; }

		public long Static_ObjectID => BehaviourController_ObjectID;

		/// <summary>
		/// Copy-constructed instances leave hashID at zero, so their first read draws a fresh hash
		/// from ClassCreator.NewHash; the binary writer uses this value to recognise objects it has
		/// already written.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
				{
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}

		/// <summary>
		/// Both keys of each pair point to the same reader delegate.
		/// </summary>
		static BehaviourController()
		{
			ReadField = new Dictionary<string, DReadBehaviourControllerField>();
			ReadField[Utils.GetHash("OverrideBehaviour", "OverrideBehaviour")] = ReadField[Utils.GetHash(9080402420626231295L, 3892255338325739097L)] = ReadOverrideBehaviourField;
			ReadField[Utils.GetHash("MoveBehaviourType", "eMoveBehaviour")] = ReadField[Utils.GetHash(8560147981599896787L, 5449369627417568659L)] = ReadMoveBehaviourTypeField;
			ReadField[Utils.GetHash("_attackBehaviour", "AttackBehaviour")] = ReadField[Utils.GetHash(7479346644006873403L, 3407865010092080793L)] = ReadAttackBehaviourField;
			ReadField[Utils.GetHash("_fearBehaviour", "FearBehaviour")] = ReadField[Utils.GetHash(6254367600055823553L, 245512643774260383L)] = ReadFearBehaviourField;
			ReadField[Utils.GetHash("_alertBehaviour", "TargetBehaviour")] = ReadField[Utils.GetHash(2795603279542366611L, 3407865233665264169L)] = ReadAlertBehaviourField;
			ReadField[Utils.GetHash("_returnBehaviour", "ReturnBehaviour")] = ReadField[Utils.GetHash(6326425456640406809L, 8884242247621903433L)] = ReadReturnBehaviourField;
		}

		/// <summary>
		/// Draws a hash up front, unlike the copy constructor, and announces the new instance
		/// through OnObjectCreated.
		/// </summary>
		public BehaviourController()
		{
			hashID = ClassCreator.NewHash;
			OnObjectCreated?.Invoke(this);
		}

		/// <summary>
		/// Nested objects registered as static objects are shared by reference; all others are
		/// deep-copied through their own copy constructors, and nulls stay null. Owner, pattern,
		/// area patrol, ids and hash are not copied; the area patrol object and radius come fresh
		/// from the field initializers.
		/// </summary>
		public BehaviourController(BehaviourController obj)
		{
			if (obj == null)
			{
				return;
			}

			if (obj.OverrideBehaviour != null)
			{
				OverrideBehaviour = ClassCreator.StaticObjects.ContainsKey(obj.OverrideBehaviour.Static_ObjectID)
					? obj.OverrideBehaviour
					: new OverrideBehaviour(obj.OverrideBehaviour);
			}
			else
			{
				OverrideBehaviour = null;
			}

			MoveBehaviourType = obj.MoveBehaviourType;

			if (obj._attackBehaviour != null)
			{
				_attackBehaviour = ClassCreator.StaticObjects.ContainsKey(obj._attackBehaviour.Static_ObjectID)
					? obj._attackBehaviour
					: new AttackBehaviour(obj._attackBehaviour);
			}
			else
			{
				_attackBehaviour = null;
			}

			if (obj._fearBehaviour != null)
			{
				_fearBehaviour = ClassCreator.StaticObjects.ContainsKey(obj._fearBehaviour.Static_ObjectID)
					? obj._fearBehaviour
					: new FearBehaviour(obj._fearBehaviour);
			}
			else
			{
				_fearBehaviour = null;
			}

			if (obj._alertBehaviour != null)
			{
				_alertBehaviour = ClassCreator.StaticObjects.ContainsKey(obj._alertBehaviour.Static_ObjectID)
					? obj._alertBehaviour
					: new TargetBehaviour(obj._alertBehaviour);
			}
			else
			{
				_alertBehaviour = null;
			}

			if (obj._returnBehaviour != null)
			{
				_returnBehaviour = ClassCreator.StaticObjects.ContainsKey(obj._returnBehaviour.Static_ObjectID)
					? obj._returnBehaviour
					: new ReturnBehaviour(obj._returnBehaviour);
			}
			else
			{
				_returnBehaviour = null;
			}
		}

		~BehaviourController()
		{
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		/// <summary>
		/// Shallow copy: the nested behaviour objects become shared with the source, unlike the
		/// copy constructor, so later in-place edits such as Clear affect both controllers. Owner
		/// and pattern are untouched.
		/// </summary>
		public void CopyFrom(BehaviourController obj)
		{
			if (obj == null)
			{
				return;
			}
			OverrideBehaviour = obj.OverrideBehaviour;
			MoveBehaviourType = obj.MoveBehaviourType;
			_attackBehaviour = obj._attackBehaviour;
			_fearBehaviour = obj._fearBehaviour;
			_alertBehaviour = obj._alertBehaviour;
			_returnBehaviour = obj._returnBehaviour;
		}

		/// <summary>
		/// Resets the nested objects in place rather than replacing them, so holders that share
		/// them see the reset too; all four behaviour objects must be non-null, while a null
		/// override is skipped.
		/// </summary>
		public void Clear()
		{
			OverrideBehaviour?.Clear();
			MoveBehaviourType = eMoveBehaviour.None;
			_attackBehaviour.Clear();
			_fearBehaviour.Clear();
			_alertBehaviour.Clear();
			_returnBehaviour.Clear();
		}

		/// <summary>
		/// Returns a new controller built by the copy constructor, so static nested objects stay
		/// shared and the rest are duplicated.
		/// </summary>
		public BehaviourController Clone()
		{
			return new BehaviourController(this);
		}

		public object CloneObject()
		{
			return new BehaviourController(this);
		}

		/// <summary>
		/// Uses the current tick count as a fresh pass id so Pack_ID marks left by an earlier pass
		/// never match and objects are packed again.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a string reference: "TypeName#staticId" for a registered static object,
		/// "TypeName#packNum" for an object already packed in this pass, otherwise the new entry's
		/// number after packing. Fields at their default are omitted, so a None type or a null
		/// behaviour leaves no key.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = GetType().Name;
			if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return typeName + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID)
			{
				return typeName + "#" + Pack_Num;
			}

			Dictionary<string, object> fields = new Dictionary<string, object>();
			int packNum = Global.AddItem(packList, fields);
			// Marks this pass before packing nested objects, so any path that leads back to this
			// controller gets a back-reference instead of recursing forever.
			Pack_ID = packID;
			Pack_Num = packNum;
			fields["Pack_Num"] = packNum;
			if (OverrideBehaviour != null)
			{
				fields["OverrideBehaviour"] = OverrideBehaviour.Pack(packList, packID);
			}
			if (MoveBehaviourType != eMoveBehaviour.None)
			{
				fields["MoveBehaviourType"] = MoveBehaviourType;
			}
			if (_attackBehaviour != null)
			{
				fields["_attackBehaviour"] = _attackBehaviour.Pack(packList, packID);
			}
			if (_fearBehaviour != null)
			{
				fields["_fearBehaviour"] = _fearBehaviour.Pack(packList, packID);
			}
			if (_alertBehaviour != null)
			{
				fields["_alertBehaviour"] = _alertBehaviour.Pack(packList, packID);
			}
			if (_returnBehaviour != null)
			{
				fields["_returnBehaviour"] = _returnBehaviour.Pack(packList, packID);
			}
			return typeName + "#" + packNum;
		}

		/// <summary>
		/// The root is always entry 0; a null or empty list, or a null first entry, yields null.
		/// </summary>
		public static BehaviourController UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				return (BehaviourController) UnPack(packList, 0L, new Dictionary<int, object>());
			}
			return null;
		}

		/// <summary>
		/// Ids with any bit above the low 32 are static object ids looked up in
		/// ClassCreator.StaticObjects; smaller ids are list indexes. Example: 3 reads entry 3,
		/// while 1L &lt;&lt; 32 is looked up as a static object. Already-built indexes return the
		/// same instance, and an index past the list end yields null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0L)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
				return null;
			}

			int index = (int) id;
			object value;
			if (objList.TryGetValue(index, out value))
			{
				return value;
			}
			if (index >= packList.Count)
			{
				return null;
			}

			Dictionary<string, object> fields = packList[index];
			BehaviourController controller = new BehaviourController();
			// Registered before nested fields are read, so a nested reference back to this entry
			// resolves to this instance.
			objList[index] = controller;
			if (fields.TryGetValue("Pack_Num", out value))
			{
				controller.Pack_Num = Convert.ToInt32(value);
			}
			if (fields.TryGetValue("OverrideBehaviour", out value))
			{
				controller.OverrideBehaviour = (OverrideBehaviour) ClassCreator.UnPack(value, packList, objList);
			}
			// The type is read back from its text; on a failed parse Enum.TryParse stores the
			// enum's zero value.
			if (fields.TryGetValue("MoveBehaviourType", out value))
			{
				eMoveBehaviour moveBehaviour = eMoveBehaviour.None;
				Enum.TryParse(Convert.ToString(value), out moveBehaviour);
				controller.MoveBehaviourType = moveBehaviour;
			}
			if (fields.TryGetValue("_attackBehaviour", out value))
			{
				controller._attackBehaviour = (AttackBehaviour) ClassCreator.UnPack(value, packList, objList);
			}
			if (fields.TryGetValue("_fearBehaviour", out value))
			{
				controller._fearBehaviour = (FearBehaviour) ClassCreator.UnPack(value, packList, objList);
			}
			if (fields.TryGetValue("_alertBehaviour", out value))
			{
				controller._alertBehaviour = (TargetBehaviour) ClassCreator.UnPack(value, packList, objList);
			}
			if (fields.TryGetValue("_returnBehaviour", out value))
			{
				controller._returnBehaviour = (ReturnBehaviour) ClassCreator.UnPack(value, packList, objList);
			}
			return controller;
		}

		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Writes the type name and then the fields in fixed order with no keys; the zip variants
		/// only compress the same bytes.
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter writer = new GBufferWriter())
			{
				SerializeBin(writer);
				return writer.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter writer = new GBufferWriter())
			{
				SerializeBin(writer);
				return Utils.CompressData(writer.ToArray());
			}
		}

		public void SerializeBin(GBufferWriter bw)
		{
			// The type name written here is not read by DeserializeBin(GBufferReader); the byte[]
			// readers skip it first, the way ClassCreator.Create reads it for nested objects. Nested
			// behaviours are written version-safe, because both readers share the field readers.
			bw.Write("BehaviourController");
			WriteBinReference(bw, OverrideBehaviour, () => OverrideBehaviour.Static_ObjectID, () => OverrideBehaviour.HashID, writer => OverrideBehaviour.SerializeBinVersionSafe(writer));
			// Stored as the enum's integer value, so renumbering eMoveBehaviour changes what old
			// data means.
			bw.Write((int) MoveBehaviourType);
			WriteBinReference(bw, _attackBehaviour, () => _attackBehaviour.Static_ObjectID, () => _attackBehaviour.HashID, writer => _attackBehaviour.SerializeBinVersionSafe(writer));
			WriteBinReference(bw, _fearBehaviour, () => _fearBehaviour.Static_ObjectID, () => _fearBehaviour.HashID, writer => _fearBehaviour.SerializeBinVersionSafe(writer));
			WriteBinReference(bw, _alertBehaviour, () => _alertBehaviour.Static_ObjectID, () => _alertBehaviour.HashID, writer => _alertBehaviour.SerializeBinVersionSafe(writer));
			WriteBinReference(bw, _returnBehaviour, () => _returnBehaviour.Static_ObjectID, () => _returnBehaviour.HashID, writer => _returnBehaviour.SerializeBinVersionSafe(writer));
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter writer = new GBufferWriter())
			{
				SerializeBinVersionSafe(writer);
				return writer.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter writer = new GBufferWriter())
			{
				SerializeBinVersionSafe(writer);
				return Utils.CompressData(writer.ToArray());
			}
		}

		/// <summary>
		/// Writes the type name, a field count, then one keyed block per field holding an id hash,
		/// a name hash and an end position, so a reader can match fields by key and jump over ones
		/// it does not know.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("BehaviourController");
			// Must equal the number of field blocks below, because the reader loops exactly this
			// many times.
			bw.Write(6);

			int sizePosition = BeginVersionSafeField(bw, Utils.GetHash(9080402420626231295L, 3892255338325739097L), Utils.GetHash("OverrideBehaviour", "OverrideBehaviour"));
			WriteBinReference(bw, OverrideBehaviour, () => OverrideBehaviour.Static_ObjectID, () => OverrideBehaviour.HashID, writer => OverrideBehaviour.SerializeBinVersionSafe(writer));
			EndVersionSafeField(bw, sizePosition);

			sizePosition = BeginVersionSafeField(bw, Utils.GetHash(8560147981599896787L, 5449369627417568659L), Utils.GetHash("MoveBehaviourType", "eMoveBehaviour"));
			bw.Write((int) MoveBehaviourType);
			EndVersionSafeField(bw, sizePosition);

			sizePosition = BeginVersionSafeField(bw, Utils.GetHash(7479346644006873403L, 3407865010092080793L), Utils.GetHash("_attackBehaviour", "AttackBehaviour"));
			WriteBinReference(bw, _attackBehaviour, () => _attackBehaviour.Static_ObjectID, () => _attackBehaviour.HashID, writer => _attackBehaviour.SerializeBinVersionSafe(writer));
			EndVersionSafeField(bw, sizePosition);

			sizePosition = BeginVersionSafeField(bw, Utils.GetHash(6254367600055823553L, 245512643774260383L), Utils.GetHash("_fearBehaviour", "FearBehaviour"));
			WriteBinReference(bw, _fearBehaviour, () => _fearBehaviour.Static_ObjectID, () => _fearBehaviour.HashID, writer => _fearBehaviour.SerializeBinVersionSafe(writer));
			EndVersionSafeField(bw, sizePosition);

			sizePosition = BeginVersionSafeField(bw, Utils.GetHash(2795603279542366611L, 3407865233665264169L), Utils.GetHash("_alertBehaviour", "TargetBehaviour"));
			WriteBinReference(bw, _alertBehaviour, () => _alertBehaviour.Static_ObjectID, () => _alertBehaviour.HashID, writer => _alertBehaviour.SerializeBinVersionSafe(writer));
			EndVersionSafeField(bw, sizePosition);

			sizePosition = BeginVersionSafeField(bw, Utils.GetHash(6326425456640406809L, 8884242247621903433L), Utils.GetHash("_returnBehaviour", "ReturnBehaviour"));
			WriteBinReference(bw, _returnBehaviour, () => _returnBehaviour.Static_ObjectID, () => _returnBehaviour.HashID, writer => _returnBehaviour.SerializeBinVersionSafe(writer));
			EndVersionSafeField(bw, sizePosition);
		}

		/// <summary>
		/// Writes both keys and a placeholder int at the current position and returns that position
		/// for EndVersionSafeField to patch.
		/// </summary>
		private static int BeginVersionSafeField(GBufferWriter bw, string hashId, string hashName)
		{
			bw.Write(hashId);
			bw.Write(hashName);
			int sizePosition = bw.Position;
			bw.Write(sizePosition);
			return sizePosition;
		}

		/// <summary>
		/// Seeks back to the placeholder, overwrites it with the absolute end of the field, then
		/// returns to the end. Example: a placeholder at 120 and a field ending at 160 leave 160
		/// stored at 120, which DeserializeFieldVersionSafe uses to skip the field.
		/// </summary>
		private static void EndVersionSafeField(GBufferWriter bw, int sizePosition)
		{
			int endPosition = bw.Position;
			bw.Position = sizePosition;
			bw.Write(endPosition);
			bw.Position = endPosition;
		}

		/// <summary>
		/// Reference encoding shared by both binary writers: -1 for null, -2 followed by a long for
		/// a static object, otherwise the object's HashID, followed by its full
		/// SerializeBinVersionSafe output only the first time that hash appears in this writer. The
		/// read methods below decode the same markers, expecting a type name at the start of a full
		/// body.
		/// </summary>
		private static void WriteBinReference(GBufferWriter bw, object value, Func<long> getStaticObjectId, Func<int> getHashId, Action<GBufferWriter> serialize)
		{
			if (value == null)
			{
				bw.Write(-1);
				return;
			}
			long staticObjectId = getStaticObjectId();
			if (staticObjectId != 0L)
			{
				bw.Write(-2);
				bw.Write(staticObjectId);
				return;
			}
			int hashId = getHashId();
			bw.Write(hashId);
			if (!bw.ContainSavedObject(hashId))
			{
				bw.AddToSaveObject(hashId);
				serialize(bw);
			}
		}

		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Skips the leading type name written by SerializeBin before reading the fields.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader reader = new GBufferReader(data, 0))
			{
				reader.ReadString();
				DeserializeBin(reader);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader reader = new GBufferReader(Utils.DecompressData(data), 0))
			{
				reader.ReadString();
				DeserializeBin(reader);
			}
		}

		/// <summary>
		/// Reads in exactly the order SerializeBin writes; the stream has no keys, so adding,
		/// removing or reordering a field breaks data written before the change.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			ReadOverrideBehaviourField(br, this);
			ReadMoveBehaviourTypeField(br, this);
			ReadAttackBehaviourField(br, this);
			ReadFearBehaviourField(br, this);
			ReadAlertBehaviourField(br, this);
			ReadReturnBehaviourField(br, this);
		}

		/// <summary>
		/// -1 clears the field; -2 takes a registered static object, or null if the id is zero or
		/// unknown; a hash seen earlier in this reader reuses that instance; otherwise the type
		/// name picks the class, and the new object is registered before its body is read so
		/// self-references resolve.
		/// </summary>
		private static void ReadOverrideBehaviourField(GBufferReader br, BehaviourController obj)
		{
			int id = br.ReadInt32();
			if (id == -1)
			{
				obj.OverrideBehaviour = null;
			}
			else if (id == -2)
			{
				long staticId = br.ReadInt64();
				obj.OverrideBehaviour = staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId)
					? (OverrideBehaviour) ClassCreator.StaticObjects[staticId]
					: null;
			}
			else if (br.ContainReadObject(id))
			{
				obj.OverrideBehaviour = (OverrideBehaviour) br.GetReadObject(id);
			}
			else
			{
				obj.OverrideBehaviour = ClassCreator.Create(br.ReadString()) as OverrideBehaviour;
				if (obj.OverrideBehaviour != null)
				{
					br.AddToReadObject(id, obj.OverrideBehaviour);
					obj.OverrideBehaviour.DeserializeBinVersionSafe(br);
				}
			}
		}

		/// <summary>
		/// The integer is cast without a range check, so a value with no matching member is kept as
		/// it is.
		/// </summary>
		private static void ReadMoveBehaviourTypeField(GBufferReader br, BehaviourController obj)
		{
			obj.MoveBehaviourType = (eMoveBehaviour) br.ReadInt32();
		}

		/// <summary>
		/// Same marker scheme as ReadOverrideBehaviourField, for the attack object.
		/// </summary>
		private static void ReadAttackBehaviourField(GBufferReader br, BehaviourController obj)
		{
			int id = br.ReadInt32();
			if (id == -1)
			{
				obj._attackBehaviour = null;
			}
			else if (id == -2)
			{
				long staticId = br.ReadInt64();
				obj._attackBehaviour = staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId)
					? (AttackBehaviour) ClassCreator.StaticObjects[staticId]
					: null;
			}
			else if (br.ContainReadObject(id))
			{
				obj._attackBehaviour = (AttackBehaviour) br.GetReadObject(id);
			}
			else
			{
				obj._attackBehaviour = ClassCreator.Create(br.ReadString()) as AttackBehaviour;
				if (obj._attackBehaviour != null)
				{
					br.AddToReadObject(id, obj._attackBehaviour);
					obj._attackBehaviour.DeserializeBinVersionSafe(br);
				}
			}
		}

		/// <summary>
		/// Same marker scheme as ReadOverrideBehaviourField, for the fear object.
		/// </summary>
		private static void ReadFearBehaviourField(GBufferReader br, BehaviourController obj)
		{
			int id = br.ReadInt32();
			if (id == -1)
			{
				obj._fearBehaviour = null;
			}
			else if (id == -2)
			{
				long staticId = br.ReadInt64();
				obj._fearBehaviour = staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId)
					? (FearBehaviour) ClassCreator.StaticObjects[staticId]
					: null;
			}
			else if (br.ContainReadObject(id))
			{
				obj._fearBehaviour = (FearBehaviour) br.GetReadObject(id);
			}
			else
			{
				obj._fearBehaviour = ClassCreator.Create(br.ReadString()) as FearBehaviour;
				if (obj._fearBehaviour != null)
				{
					br.AddToReadObject(id, obj._fearBehaviour);
					obj._fearBehaviour.DeserializeBinVersionSafe(br);
				}
			}
		}

		/// <summary>
		/// Same marker scheme as ReadOverrideBehaviourField, for the alert object, which is a
		/// TargetBehaviour.
		/// </summary>
		private static void ReadAlertBehaviourField(GBufferReader br, BehaviourController obj)
		{
			int id = br.ReadInt32();
			if (id == -1)
			{
				obj._alertBehaviour = null;
			}
			else if (id == -2)
			{
				long staticId = br.ReadInt64();
				obj._alertBehaviour = staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId)
					? (TargetBehaviour) ClassCreator.StaticObjects[staticId]
					: null;
			}
			else if (br.ContainReadObject(id))
			{
				obj._alertBehaviour = (TargetBehaviour) br.GetReadObject(id);
			}
			else
			{
				obj._alertBehaviour = ClassCreator.Create(br.ReadString()) as TargetBehaviour;
				if (obj._alertBehaviour != null)
				{
					br.AddToReadObject(id, obj._alertBehaviour);
					obj._alertBehaviour.DeserializeBinVersionSafe(br);
				}
			}
		}

		/// <summary>
		/// Same marker scheme as ReadOverrideBehaviourField, for the return object.
		/// </summary>
		private static void ReadReturnBehaviourField(GBufferReader br, BehaviourController obj)
		{
			int id = br.ReadInt32();
			if (id == -1)
			{
				obj._returnBehaviour = null;
			}
			else if (id == -2)
			{
				long staticId = br.ReadInt64();
				obj._returnBehaviour = staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId)
					? (ReturnBehaviour) ClassCreator.StaticObjects[staticId]
					: null;
			}
			else if (br.ContainReadObject(id))
			{
				obj._returnBehaviour = (ReturnBehaviour) br.GetReadObject(id);
			}
			else
			{
				obj._returnBehaviour = ClassCreator.Create(br.ReadString()) as ReturnBehaviour;
				if (obj._returnBehaviour != null)
				{
					br.AddToReadObject(id, obj._returnBehaviour);
					obj._returnBehaviour.DeserializeBinVersionSafe(br);
				}
			}
		}

		/// <summary>
		/// Skips the type name, then fills a new controller through the plain reader.
		/// </summary>
		public static BehaviourController DeserializeObject(byte[] data)
		{
			using (GBufferReader reader = new GBufferReader(data, 0))
			{
				reader.ReadString();
				return DeserializeObject(reader);
			}
		}

		public static BehaviourController DeserializeObject(GBufferReader br)
		{
			BehaviourController controller = new BehaviourController();
			controller.DeserializeBin(br);
			return controller;
		}

		/// <summary>
		/// Expects the reader to be past the type name. Any exception stops the loop, is logged
		/// through Error.AddError and turns the result false; fields read before the failure keep
		/// their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Matches a field by its id hash first and then by its name hash, logging each miss; a
		/// field matching neither is skipped by jumping to the end position the writer recorded. A
		/// matched reader must consume exactly the field's bytes, since the end position is not
		/// used then.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashId = br.ReadString();
			string hashName = br.ReadString();
			int nextPosition = br.ReadInt32();
			if (ReadField.ContainsKey(hashId))
			{
				ReadField[hashId](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID BehaviourController." + hashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName BehaviourController." + hashName + " not found. Goto next field.", "");
			br.Position = nextPosition;
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Wraps the bytes in a reader at offset 0 and reads the field count from there.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader reader = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(reader);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader reader = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(reader);
			}
		}

		public static BehaviourController DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader reader = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(reader);
			}
		}

		/// <summary>
		/// Builds a new controller and fills it through the keyed reader; a failure is only logged,
		/// so the partly filled controller is still returned.
		/// </summary>
		public static BehaviourController DeserializeObjectVersionSafe(GBufferReader br)
		{
			BehaviourController controller = new BehaviourController();
			controller.DeserializeBinVersionSafe(br);
			return controller;
		}

		/// <summary>
		/// Sizes the progress bar for Save: one step for the opening item, one for the end, one for
		/// a non-default type, and for each reference either one step or the nested object's own
		/// count, following the same branches as SaveReference. Example: override null, type Attack
		/// and four distinct non-static behaviours give 1 + 1 + the four nested counts + 1.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			CalcReferenceMaxSize(pc, OverrideBehaviour, OverrideBehaviour?.OverrideBehaviour_ObjectID ?? 0L, () => OverrideBehaviour.CalcMaxSize(pc));
			if (MoveBehaviourType != eMoveBehaviour.None)
			{
				pc.IncMax(1);
			}
			CalcReferenceMaxSize(pc, _attackBehaviour, _attackBehaviour?.AttackBehaviour_ObjectID ?? 0L, () => _attackBehaviour.CalcMaxSize(pc));
			CalcReferenceMaxSize(pc, _fearBehaviour, _fearBehaviour?.FearBehaviour_ObjectID ?? 0L, () => _fearBehaviour.CalcMaxSize(pc));
			CalcReferenceMaxSize(pc, _alertBehaviour, _alertBehaviour?.TargetBehaviour_ObjectID ?? 0L, () => _alertBehaviour.CalcMaxSize(pc));
			CalcReferenceMaxSize(pc, _returnBehaviour, _returnBehaviour?.ReturnBehaviour_ObjectID ?? 0L, () => _returnBehaviour.CalcMaxSize(pc));
			pc.MaxValue++;
		}

		/// <summary>
		/// Null adds nothing; a static id or an already counted object adds one step; the first
		/// sight of an object recurses into its own count.
		/// </summary>
		private static void CalcReferenceMaxSize(ProgressCalc pc, object value, long objectId, Action calcMaxSize)
		{
			if (value == null)
			{
				return;
			}
			if (objectId != 0L)
			{
				pc.IncMax(1);
			}
			else if (!pc.ObjSet.Contains(value.GetHashCode()))
			{
				pc.ObjSet.Add(value.GetHashCode());
				calcMaxSize();
			}
			else
			{
				pc.IncMax(1);
			}
		}

		/// <summary>
		/// When progress is given, the maximum is computed first so the saver's progress has a
		/// known total; the text is built in memory and written to the file only at the end.
		/// SaveStr hands the file name to the saver instead.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using (FileStringSaver saver = new FileStringSaver(prg))
			{
				// The root is keyed by this object's hash code printed as an unsigned decimal, the
				// same form nested references use.
				Save(saver, "BehaviourController", "1F041191CB0602B6", ((uint) GetHashCode()).ToString(), "");
				data = saver.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using (FileStringSaver saver = new FileStringSaver(fileName, prg))
			{
				Save(saver, "BehaviourController", "1F041191CB0602B6", ((uint) GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Emits an 'O' opening item, one 'P' item per simple value or reference, and an 'E' item
		/// carrying the same field id. With a nonempty objID the opening item also carries class
		/// and field ids so a parent's loader can match it as one of its fields. A None type is not
		/// written, and the loader then leaves the default.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1F041191CB0602B6", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}

			SaveReference(fs, OverrideBehaviour, "OverrideBehaviour", "3604119BB0060659", "7E0411E43B060FFF", OverrideBehaviour?.OverrideBehaviour_ObjectID ?? 0L,
				() => OverrideBehaviour.Save(fs, "OverrideBehaviour", "7E0411E43B060FFF", ((uint) OverrideBehaviour.GetHashCode()).ToString(), ""));
			if (MoveBehaviourType != eMoveBehaviour.None)
			{
				fs.Write(new FSItem('P') { Name = "MoveBehaviourType", FieldID = "76CBC13C5409F4D3", FieldType = "Enum", ClassID = "4BA00CCDDC06E593", Value = MoveBehaviourType.ToString() });
			}
			SaveReference(fs, _attackBehaviour, "_attackBehaviour", "2F4B2B2BC9057E99", "67CBFA253C0A293B", _attackBehaviour?.AttackBehaviour_ObjectID ?? 0L,
				() => _attackBehaviour.Save(fs, "_attackBehaviour", "67CBFA253C0A293B", ((uint) _attackBehaviour.GetHashCode()).ToString(), ""));
			SaveReference(fs, _fearBehaviour, "_fearBehaviour", "03683C72E008249F", "56CBFA31F80A2CC1", _fearBehaviour?.FearBehaviour_ObjectID ?? 0L,
				() => _fearBehaviour.Save(fs, "_fearBehaviour", "56CBFA31F80A2CC1", ((uint) _fearBehaviour.GetHashCode()).ToString(), ""));
			SaveReference(fs, _alertBehaviour, "_alertBehaviour", "2F4B2B5FD7058A29", "26CBFA5EFA0A3193", _alertBehaviour?.TargetBehaviour_ObjectID ?? 0L,
				() => _alertBehaviour.Save(fs, "_alertBehaviour", "26CBFA5EFA0A3193", ((uint) _alertBehaviour.GetHashCode()).ToString(), ""));
			SaveReference(fs, _returnBehaviour, "_returnBehaviour", "7B4B2B40E4058449", "57CBFA6F190A3519", _returnBehaviour?.ReturnBehaviour_ObjectID ?? 0L,
				() => _returnBehaviour.Save(fs, "_returnBehaviour", "57CBFA6F190A3519", ((uint) _returnBehaviour.GetHashCode()).ToString(), ""));
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Null writes nothing; a static object writes a 'P' item with its StaticID; the first
		/// occurrence of an object writes the whole nested object; later occurrences write a 'P'
		/// item with its hash, which LoadReference resolves to the first copy.
		/// </summary>
		private static void SaveReference(FileStringSaver fs, object value, string name, string classId, string fieldId, long objectId, Action save)
		{
			if (value == null)
			{
				return;
			}
			if (objectId != 0L)
			{
				fs.Write(new FSItem('P') { Name = name, ClassID = classId, FieldType = "Class", FieldID = fieldId, StaticID = objectId.ToString() });
			}
			else if (!fs.ObjSet.Contains(value.GetHashCode()))
			{
				fs.ObjSet.Add(value.GetHashCode());
				save();
			}
			else
			{
				fs.Write(new FSItem('P') { Name = name, Hash = ((uint) value.GetHashCode()).ToString(), ClassID = classId, FieldType = "Class", FieldID = fieldId });
			}
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader loader = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(loader);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader loader = new FileStringLoader(fileName, prg))
				{
					Load(loader);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item or the end of the file, dispatching on field id and
		/// checking field type and class id; a mismatched field is skipped up to its end item.
		/// Items with unknown field ids, including the root's own opening item, fall through the
		/// switch and are ignored.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E')
				{
					return;
				}
				switch (item.FieldID)
				{
					case "7E0411E43B060FFF":
						if (item.FieldType == "Class" && item.ClassID == "3604119BB0060659")
						{
							OverrideBehaviour = LoadReference<OverrideBehaviour>(sr, item, () => new OverrideBehaviour(), value => value.Load(sr));
						}
						else
						{
							SkipField(sr, "7E0411E43B060FFF");
						}
						break;

					case "76CBC13C5409F4D3":
						if (item.FieldType == "Enum" && item.ClassID == "4BA00CCDDC06E593")
						{
							// An empty value leaves None; text that fails to parse leaves the
							// enum's zero value.
							eMoveBehaviour moveBehaviour = eMoveBehaviour.None;
							if (!string.IsNullOrEmpty(item.Value))
							{
								Enum.TryParse(item.Value, out moveBehaviour);
							}
							MoveBehaviourType = moveBehaviour;
						}
						else
						{
							SkipField(sr, "76CBC13C5409F4D3");
						}
						break;

					case "67CBFA253C0A293B":
						if (item.FieldType == "Class" && item.ClassID == "2F4B2B2BC9057E99")
						{
							_attackBehaviour = LoadReference<AttackBehaviour>(sr, item, () => new AttackBehaviour(), value => value.Load(sr));
						}
						else
						{
							SkipField(sr, "67CBFA253C0A293B");
						}
						break;

					case "56CBFA31F80A2CC1":
						if (item.FieldType == "Class" && item.ClassID == "03683C72E008249F")
						{
							_fearBehaviour = LoadReference<FearBehaviour>(sr, item, () => new FearBehaviour(), value => value.Load(sr));
						}
						else
						{
							SkipField(sr, "56CBFA31F80A2CC1");
						}
						break;

					case "26CBFA5EFA0A3193":
						if (item.FieldType == "Class" && item.ClassID == "2F4B2B5FD7058A29")
						{
							_alertBehaviour = LoadReference<TargetBehaviour>(sr, item, () => new TargetBehaviour(), value => value.Load(sr));
						}
						else
						{
							SkipField(sr, "26CBFA5EFA0A3193");
						}
						break;

					case "57CBFA6F190A3519":
						if (item.FieldType == "Class" && item.ClassID == "7B4B2B40E4058449")
						{
							_returnBehaviour = LoadReference<ReturnBehaviour>(sr, item, () => new ReturnBehaviour(), value => value.Load(sr));
						}
						else
						{
							SkipField(sr, "57CBFA6F190A3519");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Tries the static id first, then an object already loaded under the same hash. Only a
		/// full object item, not a 'P' reference, creates a new instance; it is registered under
		/// its hash before loading so nested back-references find it. A 'P' item whose target is
		/// unknown yields null. Example: Hash "0" still creates and loads the object but does not
		/// register it.
		/// </summary>
		private static T LoadReference<T>(FileStringLoader sr, FSItem item, Func<T> create, Action<T> load) where T : class
		{
			long staticId = 0L;
			uint hash = 0u;
			T value = null;
			if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
			{
				long.TryParse(item.StaticID, out staticId);
			}
			if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
			{
				value = (T) ClassCreator.StaticObjects[staticId];
			}
			else
			{
				if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
				{
					uint.TryParse(item.Hash, out hash);
				}
				if (hash != 0u && sr.Exists(hash))
				{
					value = (T) sr.Objects[hash];
				}
				else if (item.Mode != 'P')
				{
					value = create();
					if (hash != 0u)
					{
						sr.Objects[hash] = value;
					}
					load(value);
				}
			}
			return value;
		}

		/// <summary>
		/// Consumes at least one item, then stops after the 'E' item with this field id or at the
		/// end of the file.
		/// </summary>
		private static void SkipField(FileStringLoader sr, string fieldId)
		{
			FSItem item;
			do
			{
				item = sr.Read();
				if (item.Mode == 'E' && item.FieldID == fieldId)
				{
					break;
				}
			}
			while (!sr.EndFile);
		}

		/// <summary>
		/// Applies only when a "BehaviourController" object with fields is present; the parsed tree
		/// is freed even if applying it throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem item = reader.RootObject.ReadObject("BehaviourController");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
						}
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Touches only the keys present. A nested item with ValueID swaps in the static object
		/// with that id, and an unknown id leaves the field as it was; a nested item without
		/// ValueID patches the current object in place. A present but empty type resets it to None.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			ReadItem item;
			object staticObject;

			if (sr.Exists("OverrideBehaviour"))
			{
				item = sr.ReadObject("OverrideBehaviour");
				if (item != null)
				{
					// Without a ValueID the existing member is modified in place and is handed its
					// nested item; a null member throws here.
					if (!item.Exists("ValueID"))
					{
						OverrideBehaviour.LoadMod(item);
					}
					else if (TryFindModStaticObject(item, out staticObject))
					{
						OverrideBehaviour = (OverrideBehaviour) staticObject;
					}
				}
			}
			if (sr.Exists("MoveBehaviourType"))
			{
				eMoveBehaviour moveBehaviour = eMoveBehaviour.None;
				string moveValue = sr.ReadString("MoveBehaviourType");
				if (!string.IsNullOrEmpty(moveValue))
				{
					Enum.TryParse(moveValue, out moveBehaviour);
				}
				MoveBehaviourType = moveBehaviour;
			}
			if (sr.Exists("_attackBehaviour"))
			{
				item = sr.ReadObject("_attackBehaviour");
				if (item != null)
				{
					if (!item.Exists("ValueID"))
					{
						_attackBehaviour.LoadMod(item);
					}
					else if (TryFindModStaticObject(item, out staticObject))
					{
						_attackBehaviour = (AttackBehaviour) staticObject;
					}
				}
			}
			if (sr.Exists("_fearBehaviour"))
			{
				item = sr.ReadObject("_fearBehaviour");
				if (item != null)
				{
					if (!item.Exists("ValueID"))
					{
						_fearBehaviour.LoadMod(item);
					}
					else if (TryFindModStaticObject(item, out staticObject))
					{
						_fearBehaviour = (FearBehaviour) staticObject;
					}
				}
			}
			if (sr.Exists("_alertBehaviour"))
			{
				item = sr.ReadObject("_alertBehaviour");
				if (item != null)
				{
					if (!item.Exists("ValueID"))
					{
						_alertBehaviour.LoadMod(item);
					}
					else if (TryFindModStaticObject(item, out staticObject))
					{
						_alertBehaviour = (TargetBehaviour) staticObject;
					}
				}
			}
			if (sr.Exists("_returnBehaviour"))
			{
				item = sr.ReadObject("_returnBehaviour");
				if (item != null)
				{
					if (!item.Exists("ValueID"))
					{
						_returnBehaviour.LoadMod(item);
					}
					else if (TryFindModStaticObject(item, out staticObject))
					{
						_returnBehaviour = (ReturnBehaviour) staticObject;
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and freeing as LoadMod(string), but applies InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem item = reader.RootObject.ReadObject("BehaviourController");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
						}
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only swaps references to static objects named by ValueID; items without ValueID and the
		/// movement type are ignored, so nothing is patched in place.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			ReadItem item;
			object staticObject;

			if (sr.Exists("OverrideBehaviour"))
			{
				item = sr.ReadObject("OverrideBehaviour");
				if (item != null && item.Exists("ValueID") && TryFindModStaticObject(item, out staticObject))
				{
					OverrideBehaviour = (OverrideBehaviour) staticObject;
				}
			}
			if (sr.Exists("_attackBehaviour"))
			{
				item = sr.ReadObject("_attackBehaviour");
				if (item != null && item.Exists("ValueID") && TryFindModStaticObject(item, out staticObject))
				{
					_attackBehaviour = (AttackBehaviour) staticObject;
				}
			}
			if (sr.Exists("_fearBehaviour"))
			{
				item = sr.ReadObject("_fearBehaviour");
				if (item != null && item.Exists("ValueID") && TryFindModStaticObject(item, out staticObject))
				{
					_fearBehaviour = (FearBehaviour) staticObject;
				}
			}
			if (sr.Exists("_alertBehaviour"))
			{
				item = sr.ReadObject("_alertBehaviour");
				if (item != null && item.Exists("ValueID") && TryFindModStaticObject(item, out staticObject))
				{
					_alertBehaviour = (TargetBehaviour) staticObject;
				}
			}
			if (sr.Exists("_returnBehaviour"))
			{
				item = sr.ReadObject("_returnBehaviour");
				if (item != null && item.Exists("ValueID") && TryFindModStaticObject(item, out staticObject))
				{
					_returnBehaviour = (ReturnBehaviour) staticObject;
				}
			}
		}

		/// <summary>
		/// Looks ids up in ClassCreator.AllStaticObjects, whereas the binary, pack and item-stream
		/// readers use ClassCreator.StaticObjects. Zero or an unknown id returns false with a null
		/// object.
		/// </summary>
		private static bool TryFindModStaticObject(ReadItem item, out object staticObject)
		{
			staticObject = null;
			long valueId = item.ReadInt64("ValueID");
			if (valueId == 0L || !ClassCreator.AllStaticObjects.ContainsKey(valueId))
			{
				return false;
			}
			staticObject = ClassCreator.AllStaticObjects[valueId];
			return true;
		}

		/// <summary>
		/// An empty tag defaults to the type name, matching the default Deserialize looks for.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "BehaviourController";
			}
			using (GStringWriter writer = new GStringWriter())
			{
				Serialize(writer, tag_name);
				return writer.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "BehaviourController";
			}
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			// Deserialize compares this constant and ignores the fields if it differs.
			sw.WriteField("ClassID", 2234930632956707510L);
			SerializeReference(sw, OverrideBehaviour, "OverrideBehaviour", OverrideBehaviour?.OverrideBehaviour_ObjectID ?? 0L, () => OverrideBehaviour.Serialize(sw, "OverrideBehaviour"));
			if (MoveBehaviourType != eMoveBehaviour.None)
			{
				sw.WriteField("MoveBehaviourType", MoveBehaviourType.ToString());
			}
			SerializeReference(sw, _attackBehaviour, "_attackBehaviour", _attackBehaviour?.AttackBehaviour_ObjectID ?? 0L, () => _attackBehaviour.Serialize(sw, "_attackBehaviour"));
			SerializeReference(sw, _fearBehaviour, "_fearBehaviour", _fearBehaviour?.FearBehaviour_ObjectID ?? 0L, () => _fearBehaviour.Serialize(sw, "_fearBehaviour"));
			SerializeReference(sw, _alertBehaviour, "_alertBehaviour", _alertBehaviour?.TargetBehaviour_ObjectID ?? 0L, () => _alertBehaviour.Serialize(sw, "_alertBehaviour"));
			SerializeReference(sw, _returnBehaviour, "_returnBehaviour", _returnBehaviour?.ReturnBehaviour_ObjectID ?? 0L, () => _returnBehaviour.Serialize(sw, "_returnBehaviour"));
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Null writes nothing; a static object writes only name.ObjectID; any other object always
		/// writes name.Hash, and the nested object itself only the first time that hash is seen by
		/// this writer.
		/// </summary>
		private static void SerializeReference(GStringWriter sw, object value, string name, long objectId, Action serialize)
		{
			if (value == null)
			{
				return;
			}
			if (objectId != 0L)
			{
				sw.WriteField(name + ".ObjectID", objectId);
				return;
			}
			sw.WriteField(name + ".Hash", value.GetHashCode());
			if (!sw.ObjSet.Contains(value.GetHashCode()))
			{
				serialize();
				sw.ObjSet.Add(value.GetHashCode());
			}
		}

		/// <summary>
		/// Returns null when the tag is absent or has no fields. A controller is still returned
		/// when ClassID differs, but with only constructor defaults.
		/// </summary>
		public static BehaviourController Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "BehaviourController";
			}
			using (GStringReader reader = new GStringReader(data))
			{
				if (reader.RootObject != null)
				{
					ReadItem item = reader.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							BehaviourController controller = new BehaviourController();
							if (item.ReadInt64("ClassID") == 2234930632956707510L)
							{
								controller.Deserialize(item, isStatic);
							}
							return controller;
						}
					}
					finally
					{
						reader.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Resets every reference to a fresh default first, so keys absent from the item give
		/// defaults rather than stale values; the override starts as null. With isStatic, this
		/// instance is registered under its StaticObjectID unless that id is zero or already taken,
		/// in which case the earlier object keeps the slot.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			OverrideBehaviour = null;
			_attackBehaviour = new AttackBehaviour();
			_fearBehaviour = new FearBehaviour();
			_alertBehaviour = new TargetBehaviour();
			_returnBehaviour = new ReturnBehaviour();
			if (sr == null)
			{
				return;
			}

			if (sr.Exists("StaticObjectID") && isStatic)
			{
				BehaviourController_ObjectID = sr.ReadInt64("StaticObjectID");
				if (BehaviourController_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(BehaviourController_ObjectID))
				{
					ClassCreator.AllStaticObjects[BehaviourController_ObjectID] = this;
				}
			}

			OverrideBehaviour = DeserializeReference<OverrideBehaviour>(sr, "OverrideBehaviour", OverrideBehaviour, () => new OverrideBehaviour(), (value, item) => value.Deserialize(item, isStatic));

			// An absent or empty value leaves None; text that fails to parse leaves the enum's
			// zero value.
			eMoveBehaviour moveBehaviour = eMoveBehaviour.None;
			string moveValue = sr.ReadString("MoveBehaviourType");
			if (!string.IsNullOrEmpty(moveValue))
			{
				Enum.TryParse(moveValue, out moveBehaviour);
			}
			MoveBehaviourType = moveBehaviour;

			_attackBehaviour = DeserializeReference<AttackBehaviour>(sr, "_attackBehaviour", _attackBehaviour, () => new AttackBehaviour(), (value, item) => value.Deserialize(item, isStatic));
			_fearBehaviour = DeserializeReference<FearBehaviour>(sr, "_fearBehaviour", _fearBehaviour, () => new FearBehaviour(), (value, item) => value.Deserialize(item, isStatic));
			_alertBehaviour = DeserializeReference<TargetBehaviour>(sr, "_alertBehaviour", _alertBehaviour, () => new TargetBehaviour(), (value, item) => value.Deserialize(item, isStatic));
			_returnBehaviour = DeserializeReference<ReturnBehaviour>(sr, "_returnBehaviour", _returnBehaviour, () => new ReturnBehaviour(), (value, item) => value.Deserialize(item, isStatic));
		}

		/// <summary>
		/// An ObjectID key returns the registered static object, or the current value if the id is
		/// zero or unknown. A hash already seen returns the shared instance; otherwise a new object
		/// is built from the nested item and registered under its hash afterwards. Example: two
		/// fields carrying Hash 42 yield one object, built for the first and reused for the second.
		/// With neither key, the current value is kept.
		/// </summary>
		private static T DeserializeReference<T>(ReadItem sr, string name, T current, Func<T> create, Action<T, ReadItem> deserialize) where T : class
		{
			if (sr.Exists(name + ".ObjectID"))
			{
				long staticId = sr.ReadInt64(name + ".ObjectID");
				if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
				{
					return (T) ClassCreator.StaticObjects[staticId];
				}
			}
			else if (sr.Exists(name) || sr.Exists(name + ".Hash"))
			{
				int hash = sr.ReadInt32(name + ".Hash");
				if (hash != 0 && sr.StringReader.Exists(hash))
				{
					return (T) sr.StringReader.Objects[hash];
				}
				T value = create();
				deserialize(value, sr.ReadObject(name));
				if (hash != 0)
				{
					sr.StringReader.Objects[hash] = value;
				}
				return value;
			}
			return current;
		}
    }
}
