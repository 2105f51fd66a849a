/*
 * Loads and saves a Character in a binary, version-safe form, and sizes the progress count for a
 * save. The file and byte-array loaders all funnel into the GBufferReader overload of
 * DeserializeBinVersionSafe, and the Zip variants decompress first. A missing file is silently
 * skipped. Saving first calls CalcMaxSize on the supplied ProgressCalc so the progress maximum is
 * set, then hands a FileStringSaver to the shared Save overload. CalcMaxSize walks the character's
 * referenced objects and keeps their hash codes in the ProgressCalc's ObjSet, so an object reached
 * twice is sized in full only once.
 */
using System.Linq;
using System.IO;
using System;

namespace LogicEngine
{
	/// <summary>
	/// Character class, contains all functions related to the character 
	/// </summary>
	public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers, IDisposable, IPackable, IClonable
	{
		#region Serialization

		/// <summary>
		/// Deserializes this object and all inherited ones from the binary file fileName. Version safe
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			// If the file does not exist, nothing is read and the object is left as it was.
			if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Deserializes this object and all inherited ones from the binary file fileName. Version safe
		/// </summary>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Deserializes this and all inherited classes from the array of bytes. Version safe
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			// The reader lives only for this block, so all deserialization must finish inside it
			// before the reader is disposed.
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Deserializes this and all inherited classes from the array of bytes. Version safe
		/// </summary>
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			// The bytes are decompressed before they are wrapped, so the caller must pass
			// compressed data, the same form the Zip file loader reads from disk.
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Deserializes a new Character from array of bytes. Version safe
		/// </summary>
		public static Character DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Deserializes a new Character from GBufferReader. Version safe
		/// </summary>
		public static Character DeserializeObjectVersionSafe(GBufferReader br)
		{
			// The static form is just construction plus the instance deserializer run on the given
			// reader; the caller keeps ownership of br and disposes it.
			var obj = new Character();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Calculates the object size for serialization and saving progress display
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// One unit for starting the object; with the finishing unit at the end, a character
			// counts at least two units even when every field is empty.
			pc.MaxValue++;

			// Scalar fields add one unit only when they differ from their default, so a character
			// with ID 0 and no name tag adds nothing for them.
			if (ID != 0L) pc.IncMax(1);
			if (Name_TagID != 0L) pc.IncMax(1);
			if (Nickname != "") pc.IncMax(1);
			// Each referenced object follows one rule. A nonzero object ID costs a single unit.
			// Otherwise the object is sized recursively the first time its hash code is seen and
			// costs one unit on later visits. Example: if two paths reach the same party with ID
			// 0, the first adds its full size and the second adds 1.
			if (s_Party != null)
			{
				if (s_Party.Party_ObjectID != 0L) pc.IncMax(1);
				else
				{
					// The hash is added before recursing, so if the party leads back to an object
					// already in ObjSet, that path counts one unit instead of looping.
					if (!pc.ObjSet.Contains(s_Party.GetHashCode()))
					{
						pc.ObjSet.Add(s_Party.GetHashCode());
						s_Party.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (StatSystem != null)
			{
				if (StatSystem.StatSystem_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(StatSystem.GetHashCode()))
					{
						pc.ObjSet.Add(StatSystem.GetHashCode());
						StatSystem.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (TraitSystem != null)
			{
				if (TraitSystem.TraitSystem_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(TraitSystem.GetHashCode()))
					{
						pc.ObjSet.Add(TraitSystem.GetHashCode());
						TraitSystem.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (SpellSystem != null)
			{
				if (SpellSystem.SpellSystem_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(SpellSystem.GetHashCode()))
					{
						pc.ObjSet.Add(SpellSystem.GetHashCode());
						SpellSystem.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (Dress != null)
			{
				if (Dress.clItem_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Dress.GetHashCode()))
					{
						pc.ObjSet.Add(Dress.GetHashCode());
						Dress.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (Face != null)
			{
				if (Face.clFace_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Face.GetHashCode()))
					{
						pc.ObjSet.Add(Face.GetHashCode());
						Face.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (Gender != null)
			{
				if (Gender.clGender_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Gender.GetHashCode()))
					{
						pc.ObjSet.Add(Gender.GetHashCode());
						Gender.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (HomeLocation != null)
			{
				if (HomeLocation.Location_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(HomeLocation.GetHashCode()))
					{
						pc.ObjSet.Add(HomeLocation.GetHashCode());
						HomeLocation.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (TokenSystem != null)
			{
				if (TokenSystem.TokenSystem_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(TokenSystem.GetHashCode()))
					{
						pc.ObjSet.Add(TokenSystem.GetHashCode());
						TokenSystem.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (Equipment != null)
			{
				if (Equipment.clItem_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Equipment.GetHashCode()))
					{
						pc.ObjSet.Add(Equipment.GetHashCode());
						Equipment.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			// IsDead adds one unit only when it is true.
			if (IsDead) pc.IncMax(1);
			if (Inspiration != null)
			{
				if (Inspiration.Inspiration_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Inspiration.GetHashCode()))
					{
						pc.ObjSet.Add(Inspiration.GetHashCode());
						Inspiration.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (NegativeMood != null)
			{
				if (NegativeMood.MoodTrait_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(NegativeMood.GetHashCode()))
					{
						pc.ObjSet.Add(NegativeMood.GetHashCode());
						NegativeMood.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (DrivingForce != null)
			{
				if (DrivingForce.DrivingForce_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(DrivingForce.GetHashCode()))
					{
						pc.ObjSet.Add(DrivingForce.GetHashCode());
						DrivingForce.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (Dream != null)
			{
				if (Dream.Dream_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(Dream.GetHashCode()))
					{
						pc.ObjSet.Add(Dream.GetHashCode());
						Dream.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (HappyMoodScheme != null)
			{
				if (HappyMoodScheme.MoodScheme_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(HappyMoodScheme.GetHashCode()))
					{
						pc.ObjSet.Add(HappyMoodScheme.GetHashCode());
						HappyMoodScheme.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			if (SadMoodScheme != null)
			{
				if (SadMoodScheme.MoodScheme_ObjectID != 0L) pc.IncMax(1);
				else
				{
					if (!pc.ObjSet.Contains(SadMoodScheme.GetHashCode()))
					{
						pc.ObjSet.Add(SadMoodScheme.GetHashCode());
						SadMoodScheme.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1); // Reference
				}
			}
			// A list adds a count unit and an owner-reference unit. Each element then adds one
			// unit if it is null, already seen, or has a nonzero ID, and its full size otherwise.
			// A closing unit follows. Example: three abilities with nonzero IDs add 2 + 3 + 1 = 6.
			if (AbilitiesOnDeath != null)
			{
				pc.IncMax(1); // count
				pc.IncMax(1); // owner reference
				for (int i = 0; i < AbilitiesOnDeath.Count; i++)
				if (AbilitiesOnDeath[i] != null)
				{
					if (AbilitiesOnDeath[i].Ability_ObjectID != 0L) pc.IncMax(1);
					else
					{
						if (!pc.ObjSet.Contains(AbilitiesOnDeath[i].GetHashCode()))
						{
							pc.ObjSet.Add(AbilitiesOnDeath[i].GetHashCode());
							AbilitiesOnDeath[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1); // Reference
					}
				}
				else
					pc.IncMax(1); // Reference to null object
				// Closing unit for the list, added once after the loop.
				pc.IncMax(1);
			}
			// Same list pattern as AbilitiesOnDeath, keyed on SpellType_ObjectID for each known
			// spell.
			if (KnownSpells != null)
			{
				pc.IncMax(1); // count
				pc.IncMax(1); // owner reference
				for (int i = 0; i < KnownSpells.Count; i++)
				if (KnownSpells[i] != null)
				{
					if (KnownSpells[i].SpellType_ObjectID != 0L) pc.IncMax(1);
					else
					{
						if (!pc.ObjSet.Contains(KnownSpells[i].GetHashCode()))
						{
							pc.ObjSet.Add(KnownSpells[i].GetHashCode());
							KnownSpells[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax(1); // Reference
					}
				}
				else
					pc.IncMax(1); // Reference to null object
				pc.IncMax(1);
			}
			// Pairs with the opening increment, so this character contributes both a start and a
			// finish unit.
			pc.MaxValue++; // Finishing object
		}

		/// <summary>
		/// Serializes the object and all inherited ones into the file fileName
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The maximum is computed before any output, and the saver is given the same
			// ProgressCalc. With no ProgressCalc, no sizing walk is done.
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fss = new FileStringSaver(prg))
			{
				// The root entry is written under the type name, with the hash code cast to uint
				// and printed in decimal. A hash of -1 therefore appears as 4294967295.
				Save(fss, "Character", "0F1BB4C94E0618D1", ((uint)this.GetHashCode()).ToString(), "");
				// The bytes are taken while the saver is still open, and the file is written only
				// after the block ends. A failure inside Save therefore leaves any existing file
				// untouched.
				data = fss.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Serializes the object and all inherited ones into a text stream
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// Unlike Save, the saver is built with the file name itself and there is no separate
			// WriteAllBytes step. The saver is disposed when the block ends.
			using (FileStringSaver fss = new FileStringSaver(fileName, prg))
			{
				Save(fss, "Character", "0F1BB4C94E0618D1", ((uint)this.GetHashCode()).ToString(), "");
			}
		}
		#endregion        
	} // class Character
} // namespace LogicEngine
