/*
 * Links game-data objects held in the static collections of the partial GameData class by storing
 * references from one entry into fields of another. Face parts get a group, subgroup, gender and
 * in some cases a list of other parts; face changes get a group plus either a part or color data;
 * character names get a gender; stats, trait rolls, traits, mood schemes and stories get the
 * objects they point to. InitValues8 does this in one straight run of fixed-index assignments with
 * no loops or branches. Every collection it touches must be filled before the call, and any
 * exception halts the run and is passed to Error.AddError.
 */
namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is on shared static collections of
        /// GameData, with values read from those collections and from Dictionary.Gender. Each line
        /// reads one element by a hard-coded index and stores it into a field or slot of another
        /// element. Moving, inserting or removing entries in any source collection therefore
        /// changes which object gets linked, with no error raised. No top-level collection entry is
        /// replaced, so a second call writes the same references again.
        /// </summary>
        public static void InitValues8()
        {
            // One try block wraps every assignment. The first exception from any line, such as an
            // index past the end of a collection or a null element being dereferenced, skips all
            // later lines while the links already stored stay in place. A failure near the top
            // therefore leaves far more of the data unlinked than one near the end.
            try
            {
                // Face parts are configured in Group, Subgroup, Gender order from FaceGroups,
                // FaceSubgroups and Dictionary.Gender by fixed index. Parts 139 and 140 take
                // FaceSubgroups[4], and 141 through 148 take FaceSubgroups[5]. Every part from 140
                // to 148 is placed in FaceGroups[1], and all of 139 to 148 take
                // Dictionary.Gender[0]. FaceChanges entries 6, 8, 10, 12 and 32 later point at
                // parts 141 to 145 and also carry FaceGroups[1].
                FaceParts[139].Subgroup = FaceSubgroups[4];
                FaceParts[139].Gender = Dictionary.Gender[0];
                FaceParts[140].Group = FaceGroups[1];
                FaceParts[140].Subgroup = FaceSubgroups[4];
                FaceParts[140].Gender = Dictionary.Gender[0];
                FaceParts[141].Group = FaceGroups[1];
                FaceParts[141].Subgroup = FaceSubgroups[5];
                FaceParts[141].Gender = Dictionary.Gender[0];
                FaceParts[142].Group = FaceGroups[1];
                FaceParts[142].Subgroup = FaceSubgroups[5];
                FaceParts[142].Gender = Dictionary.Gender[0];
                FaceParts[143].Group = FaceGroups[1];
                FaceParts[143].Subgroup = FaceSubgroups[5];
                FaceParts[143].Gender = Dictionary.Gender[0];
                FaceParts[144].Group = FaceGroups[1];
                FaceParts[144].Subgroup = FaceSubgroups[5];
                FaceParts[144].Gender = Dictionary.Gender[0];
                FaceParts[145].Group = FaceGroups[1];
                FaceParts[145].Subgroup = FaceSubgroups[5];
                FaceParts[145].Gender = Dictionary.Gender[0];
                FaceParts[146].Group = FaceGroups[1];
                FaceParts[146].Subgroup = FaceSubgroups[5];
                FaceParts[146].Gender = Dictionary.Gender[0];
                FaceParts[147].Group = FaceGroups[1];
                FaceParts[147].Subgroup = FaceSubgroups[5];
                FaceParts[147].Gender = Dictionary.Gender[0];
                FaceParts[148].Group = FaceGroups[1];
                FaceParts[148].Subgroup = FaceSubgroups[5];
                FaceParts[148].Gender = Dictionary.Gender[0];
                // Parts 149 to 157 form one FaceGroups[4] block split by subgroup: six parts (149
                // to 154) in FaceSubgroups[12] and three (155 to 157) in FaceSubgroups[13], all
                // with Dictionary.Gender[0]. In this method each FaceSubgroups index is used with
                // only one FaceGroups index: 4 and 5 with group 1, 12 and 13 with group 4, 0, 1, 2
                // and 26 with group 0, 14 to 17 with group 5, and 18 to 20 with group 6.
                FaceParts[149].Group = FaceGroups[4];
                FaceParts[149].Subgroup = FaceSubgroups[12];
                FaceParts[149].Gender = Dictionary.Gender[0];
                FaceParts[150].Group = FaceGroups[4];
                FaceParts[150].Subgroup = FaceSubgroups[12];
                FaceParts[150].Gender = Dictionary.Gender[0];
                FaceParts[151].Group = FaceGroups[4];
                FaceParts[151].Subgroup = FaceSubgroups[12];
                FaceParts[151].Gender = Dictionary.Gender[0];
                FaceParts[152].Group = FaceGroups[4];
                FaceParts[152].Subgroup = FaceSubgroups[12];
                FaceParts[152].Gender = Dictionary.Gender[0];
                FaceParts[153].Group = FaceGroups[4];
                FaceParts[153].Subgroup = FaceSubgroups[12];
                FaceParts[153].Gender = Dictionary.Gender[0];
                FaceParts[154].Group = FaceGroups[4];
                FaceParts[154].Subgroup = FaceSubgroups[12];
                FaceParts[154].Gender = Dictionary.Gender[0];
                FaceParts[155].Group = FaceGroups[4];
                FaceParts[155].Subgroup = FaceSubgroups[13];
                FaceParts[155].Gender = Dictionary.Gender[0];
                FaceParts[156].Group = FaceGroups[4];
                FaceParts[156].Subgroup = FaceSubgroups[13];
                FaceParts[156].Gender = Dictionary.Gender[0];
                FaceParts[157].Group = FaceGroups[4];
                FaceParts[157].Subgroup = FaceSubgroups[13];
                FaceParts[157].Gender = Dictionary.Gender[0];
                // Parts 158 to 174 go into FaceGroups[0] in four runs: FaceSubgroups[0] for 158 to
                // 163, [1] for 164 to 168, [2] for 169 to 171 and [26] for 172 to 174. Parts 158
                // to 171 are the ones that the RestrictedParts lists of parts 185 to 191 point at.
                // Changing their order or position in FaceParts therefore changes which objects
                // those lists receive.
                FaceParts[158].Group = FaceGroups[0];
                FaceParts[158].Subgroup = FaceSubgroups[0];
                FaceParts[158].Gender = Dictionary.Gender[0];
                FaceParts[159].Group = FaceGroups[0];
                FaceParts[159].Subgroup = FaceSubgroups[0];
                FaceParts[159].Gender = Dictionary.Gender[0];
                FaceParts[160].Group = FaceGroups[0];
                FaceParts[160].Subgroup = FaceSubgroups[0];
                FaceParts[160].Gender = Dictionary.Gender[0];
                FaceParts[161].Group = FaceGroups[0];
                FaceParts[161].Subgroup = FaceSubgroups[0];
                FaceParts[161].Gender = Dictionary.Gender[0];
                FaceParts[162].Group = FaceGroups[0];
                FaceParts[162].Subgroup = FaceSubgroups[0];
                FaceParts[162].Gender = Dictionary.Gender[0];
                FaceParts[163].Group = FaceGroups[0];
                FaceParts[163].Subgroup = FaceSubgroups[0];
                // Gender is not uniform inside the FaceGroups[0] runs. Part 163 takes
                // Dictionary.Gender[2], and parts 164 and 166 take Dictionary.Gender[1], while
                // every other part from 158 to 174 takes Dictionary.Gender[0]. In this block the
                // subgroup does not determine the gender.
                FaceParts[163].Gender = Dictionary.Gender[2];
                FaceParts[164].Group = FaceGroups[0];
                FaceParts[164].Subgroup = FaceSubgroups[1];
                FaceParts[164].Gender = Dictionary.Gender[1];
                FaceParts[165].Group = FaceGroups[0];
                FaceParts[165].Subgroup = FaceSubgroups[1];
                FaceParts[165].Gender = Dictionary.Gender[0];
                FaceParts[166].Group = FaceGroups[0];
                FaceParts[166].Subgroup = FaceSubgroups[1];
                FaceParts[166].Gender = Dictionary.Gender[1];
                FaceParts[167].Group = FaceGroups[0];
                FaceParts[167].Subgroup = FaceSubgroups[1];
                FaceParts[167].Gender = Dictionary.Gender[0];
                FaceParts[168].Group = FaceGroups[0];
                FaceParts[168].Subgroup = FaceSubgroups[1];
                FaceParts[168].Gender = Dictionary.Gender[0];
                FaceParts[169].Group = FaceGroups[0];
                FaceParts[169].Subgroup = FaceSubgroups[2];
                FaceParts[169].Gender = Dictionary.Gender[0];
                FaceParts[170].Group = FaceGroups[0];
                FaceParts[170].Subgroup = FaceSubgroups[2];
                FaceParts[170].Gender = Dictionary.Gender[0];
                FaceParts[171].Group = FaceGroups[0];
                FaceParts[171].Subgroup = FaceSubgroups[2];
                FaceParts[171].Gender = Dictionary.Gender[0];
                FaceParts[172].Group = FaceGroups[0];
                FaceParts[172].Subgroup = FaceSubgroups[26];
                FaceParts[172].Gender = Dictionary.Gender[0];
                FaceParts[173].Group = FaceGroups[0];
                FaceParts[173].Subgroup = FaceSubgroups[26];
                FaceParts[173].Gender = Dictionary.Gender[0];
                FaceParts[174].Group = FaceGroups[0];
                FaceParts[174].Subgroup = FaceSubgroups[26];
                FaceParts[174].Gender = Dictionary.Gender[0];
                // Parts 175 to 191 are all FaceGroups[6] with Dictionary.Gender[1]. They split
                // into FaceSubgroups[18] for the eight parts 175 to 182, FaceSubgroups[19] for the
                // eight parts 183 to 190, and FaceSubgroups[20] for part 191 alone. Group 6 is the
                // only group in this method whose parts receive RestrictedParts lists, and eight
                // of its seventeen parts get one.
                FaceParts[175].Group = FaceGroups[6];
                FaceParts[175].Subgroup = FaceSubgroups[18];
                FaceParts[175].Gender = Dictionary.Gender[1];
                // RestrictedParts slots are written by position, so the collection on part 175
                // must already accept slots 0 to 13 when this line runs. The fourteen references
                // run downward from 50 to 40 skipping 45, then 51, 39, 52 and finally 37 in slot
                // 13. Slot order follows this listing, not the part index. Parts 39, 43 and 51 are
                // also the targets of FaceChanges 19 and 34, 21, and 20.
                FaceParts[175].RestrictedParts[0] = FaceParts[50];
                FaceParts[175].RestrictedParts[1] = FaceParts[49];
                FaceParts[175].RestrictedParts[2] = FaceParts[48];
                FaceParts[175].RestrictedParts[3] = FaceParts[47];
                FaceParts[175].RestrictedParts[4] = FaceParts[46];
                FaceParts[175].RestrictedParts[5] = FaceParts[44];
                FaceParts[175].RestrictedParts[6] = FaceParts[43];
                FaceParts[175].RestrictedParts[7] = FaceParts[42];
                FaceParts[175].RestrictedParts[8] = FaceParts[41];
                FaceParts[175].RestrictedParts[9] = FaceParts[40];
                FaceParts[175].RestrictedParts[10] = FaceParts[51];
                FaceParts[175].RestrictedParts[11] = FaceParts[39];
                FaceParts[175].RestrictedParts[12] = FaceParts[52];
                FaceParts[175].RestrictedParts[13] = FaceParts[37];
                // Part 176, the part right after 175, gets no RestrictedParts list here and is the
                // part that FaceChanges[3] points at.
                FaceParts[176].Group = FaceGroups[6];
                FaceParts[176].Subgroup = FaceSubgroups[18];
                FaceParts[176].Gender = Dictionary.Gender[1];
                FaceParts[177].Group = FaceGroups[6];
                FaceParts[177].Subgroup = FaceSubgroups[18];
                FaceParts[177].Gender = Dictionary.Gender[1];
                FaceParts[178].Group = FaceGroups[6];
                FaceParts[178].Subgroup = FaceSubgroups[18];
                FaceParts[178].Gender = Dictionary.Gender[1];
                FaceParts[179].Group = FaceGroups[6];
                FaceParts[179].Subgroup = FaceSubgroups[18];
                FaceParts[179].Gender = Dictionary.Gender[1];
                FaceParts[180].Group = FaceGroups[6];
                FaceParts[180].Subgroup = FaceSubgroups[18];
                FaceParts[180].Gender = Dictionary.Gender[1];
                FaceParts[181].Group = FaceGroups[6];
                FaceParts[181].Subgroup = FaceSubgroups[18];
                FaceParts[181].Gender = Dictionary.Gender[1];
                FaceParts[182].Group = FaceGroups[6];
                FaceParts[182].Subgroup = FaceSubgroups[18];
                FaceParts[182].Gender = Dictionary.Gender[1];
                FaceParts[183].Group = FaceGroups[6];
                FaceParts[183].Subgroup = FaceSubgroups[19];
                FaceParts[183].Gender = Dictionary.Gender[1];
                FaceParts[184].Group = FaceGroups[6];
                FaceParts[184].Subgroup = FaceSubgroups[19];
                FaceParts[184].Gender = Dictionary.Gender[1];
                FaceParts[185].Group = FaceGroups[6];
                FaceParts[185].Subgroup = FaceSubgroups[19];
                FaceParts[185].Gender = Dictionary.Gender[1];
                // Part 185 restricts a single part, 167, which sits in FaceGroups[0] and
                // FaceSubgroups[1] as set above. Parts 186 and 191 also list 167. One part can
                // appear in several lists, so the lists do not partition the group 0 parts.
                FaceParts[185].RestrictedParts[0] = FaceParts[167];
                FaceParts[186].Group = FaceGroups[6];
                FaceParts[186].Subgroup = FaceSubgroups[19];
                FaceParts[186].Gender = Dictionary.Gender[1];
                // Part 186 gets eleven references in slots 0 to 10, and together they are every
                // part from 158 to 168. That covers all of FaceSubgroups[0] and FaceSubgroups[1]
                // within FaceGroups[0] as configured above. The slot order is 166, 168, 163, 162,
                // 165, 161, 158, 167, 160, 159, 164, so the list is not sorted by part index.
                FaceParts[186].RestrictedParts[0] = FaceParts[166];
                FaceParts[186].RestrictedParts[1] = FaceParts[168];
                FaceParts[186].RestrictedParts[2] = FaceParts[163];
                FaceParts[186].RestrictedParts[3] = FaceParts[162];
                FaceParts[186].RestrictedParts[4] = FaceParts[165];
                FaceParts[186].RestrictedParts[5] = FaceParts[161];
                FaceParts[186].RestrictedParts[6] = FaceParts[158];
                FaceParts[186].RestrictedParts[7] = FaceParts[167];
                FaceParts[186].RestrictedParts[8] = FaceParts[160];
                FaceParts[186].RestrictedParts[9] = FaceParts[159];
                FaceParts[186].RestrictedParts[10] = FaceParts[164];
                FaceParts[187].Group = FaceGroups[6];
                FaceParts[187].Subgroup = FaceSubgroups[19];
                FaceParts[187].Gender = Dictionary.Gender[1];
                // Parts 187 and 188 each restrict one part: 164 from FaceSubgroups[1] for 187, and
                // 169 from FaceSubgroups[2] for 188. Part 164 is one of the two parts in the 158
                // to 174 range given Dictionary.Gender[1], the same gender entry set on 187.
                FaceParts[187].RestrictedParts[0] = FaceParts[164];
                FaceParts[188].Group = FaceGroups[6];
                FaceParts[188].Subgroup = FaceSubgroups[19];
                FaceParts[188].Gender = Dictionary.Gender[1];
                FaceParts[188].RestrictedParts[0] = FaceParts[169];
                FaceParts[189].Group = FaceGroups[6];
                FaceParts[189].Subgroup = FaceSubgroups[19];
                FaceParts[189].Gender = Dictionary.Gender[1];
                // Part 189 lists the whole FaceSubgroups[2] run, 171, 170 and 169, in descending
                // order in slots 0 to 2. Part 169 therefore appears in the lists of 188, 189 and
                // 191.
                FaceParts[189].RestrictedParts[0] = FaceParts[171];
                FaceParts[189].RestrictedParts[1] = FaceParts[170];
                FaceParts[189].RestrictedParts[2] = FaceParts[169];
                FaceParts[190].Group = FaceGroups[6];
                FaceParts[190].Subgroup = FaceSubgroups[19];
                FaceParts[190].Gender = Dictionary.Gender[1];
                // Part 190 restricts only part 161, one of the FaceSubgroups[0] parts, which also
                // appears in the lists of 186 and 191.
                FaceParts[190].RestrictedParts[0] = FaceParts[161];
                FaceParts[191].Group = FaceGroups[6];
                FaceParts[191].Subgroup = FaceSubgroups[20];
                FaceParts[191].Gender = Dictionary.Gender[1];
                // Part 191, the only FaceSubgroups[20] part, gets seven references spread over
                // three subgroups. These are 158, 160, 161, 162 and 163 from FaceSubgroups[0], 167
                // from FaceSubgroups[1] and 169 from FaceSubgroups[2]. Part 159 is the one
                // FaceSubgroups[0] part not in this list.
                FaceParts[191].RestrictedParts[0] = FaceParts[163];
                FaceParts[191].RestrictedParts[1] = FaceParts[162];
                FaceParts[191].RestrictedParts[2] = FaceParts[161];
                FaceParts[191].RestrictedParts[3] = FaceParts[158];
                FaceParts[191].RestrictedParts[4] = FaceParts[167];
                FaceParts[191].RestrictedParts[5] = FaceParts[160];
                FaceParts[191].RestrictedParts[6] = FaceParts[169];
                // Parts 192 to 221 make up FaceGroups[5], the largest block here at thirty parts.
                // FaceSubgroups[14] holds 192 to 197, [15] holds 198 to 206, [16] holds 207 to 210
                // plus 217, and [17] holds 211 to 216 and 218 to 221. All three Dictionary.Gender
                // entries occur in this group, so neither index position nor group determines a
                // part's gender.
                FaceParts[192].Group = FaceGroups[5];
                FaceParts[192].Subgroup = FaceSubgroups[14];
                FaceParts[192].Gender = Dictionary.Gender[1];
                FaceParts[193].Group = FaceGroups[5];
                FaceParts[193].Subgroup = FaceSubgroups[14];
                FaceParts[193].Gender = Dictionary.Gender[1];
                // Part 194 is the single Dictionary.Gender[0] part among the six FaceSubgroups[14]
                // parts; the other five take Gender[1].
                FaceParts[194].Group = FaceGroups[5];
                FaceParts[194].Subgroup = FaceSubgroups[14];
                FaceParts[194].Gender = Dictionary.Gender[0];
                FaceParts[195].Group = FaceGroups[5];
                FaceParts[195].Subgroup = FaceSubgroups[14];
                FaceParts[195].Gender = Dictionary.Gender[1];
                FaceParts[196].Group = FaceGroups[5];
                FaceParts[196].Subgroup = FaceSubgroups[14];
                FaceParts[196].Gender = Dictionary.Gender[1];
                FaceParts[197].Group = FaceGroups[5];
                FaceParts[197].Subgroup = FaceSubgroups[14];
                FaceParts[197].Gender = Dictionary.Gender[1];
                // FaceSubgroups[15] has nine parts with a mixed gender pattern. Gender[0] goes to
                // 198, 199, 202, 203 and 204, Gender[1] to 200, 205 and 206, and Gender[2] to 201
                // alone.
                FaceParts[198].Group = FaceGroups[5];
                FaceParts[198].Subgroup = FaceSubgroups[15];
                FaceParts[198].Gender = Dictionary.Gender[0];
                FaceParts[199].Group = FaceGroups[5];
                FaceParts[199].Subgroup = FaceSubgroups[15];
                FaceParts[199].Gender = Dictionary.Gender[0];
                FaceParts[200].Group = FaceGroups[5];
                FaceParts[200].Subgroup = FaceSubgroups[15];
                FaceParts[200].Gender = Dictionary.Gender[1];
                FaceParts[201].Group = FaceGroups[5];
                FaceParts[201].Subgroup = FaceSubgroups[15];
                FaceParts[201].Gender = Dictionary.Gender[2];
                FaceParts[202].Group = FaceGroups[5];
                FaceParts[202].Subgroup = FaceSubgroups[15];
                FaceParts[202].Gender = Dictionary.Gender[0];
                FaceParts[203].Group = FaceGroups[5];
                FaceParts[203].Subgroup = FaceSubgroups[15];
                FaceParts[203].Gender = Dictionary.Gender[0];
                FaceParts[204].Group = FaceGroups[5];
                FaceParts[204].Subgroup = FaceSubgroups[15];
                FaceParts[204].Gender = Dictionary.Gender[0];
                FaceParts[205].Group = FaceGroups[5];
                FaceParts[205].Subgroup = FaceSubgroups[15];
                FaceParts[205].Gender = Dictionary.Gender[1];
                FaceParts[206].Group = FaceGroups[5];
                FaceParts[206].Subgroup = FaceSubgroups[15];
                FaceParts[206].Gender = Dictionary.Gender[1];
                // FaceSubgroups[16] takes parts 207 to 210 here and part 217 further down. Parts
                // 207 and 210 use Gender[0], while 208, 209 and 217 use Gender[2].
                FaceParts[207].Group = FaceGroups[5];
                FaceParts[207].Subgroup = FaceSubgroups[16];
                FaceParts[207].Gender = Dictionary.Gender[0];
                FaceParts[208].Group = FaceGroups[5];
                FaceParts[208].Subgroup = FaceSubgroups[16];
                FaceParts[208].Gender = Dictionary.Gender[2];
                FaceParts[209].Group = FaceGroups[5];
                FaceParts[209].Subgroup = FaceSubgroups[16];
                FaceParts[209].Gender = Dictionary.Gender[2];
                FaceParts[210].Group = FaceGroups[5];
                FaceParts[210].Subgroup = FaceSubgroups[16];
                FaceParts[210].Gender = Dictionary.Gender[0];
                // FaceSubgroups[17] covers 211 to 216 and 218 to 221, ten parts in all. Gender[2]
                // goes to 211, 212, 213, 215, 216 and 219, Gender[1] to 214 and 218, and Gender[0]
                // to 220 and 221.
                FaceParts[211].Group = FaceGroups[5];
                FaceParts[211].Subgroup = FaceSubgroups[17];
                FaceParts[211].Gender = Dictionary.Gender[2];
                FaceParts[212].Group = FaceGroups[5];
                FaceParts[212].Subgroup = FaceSubgroups[17];
                FaceParts[212].Gender = Dictionary.Gender[2];
                FaceParts[213].Group = FaceGroups[5];
                FaceParts[213].Subgroup = FaceSubgroups[17];
                FaceParts[213].Gender = Dictionary.Gender[2];
                FaceParts[214].Group = FaceGroups[5];
                FaceParts[214].Subgroup = FaceSubgroups[17];
                FaceParts[214].Gender = Dictionary.Gender[1];
                FaceParts[215].Group = FaceGroups[5];
                FaceParts[215].Subgroup = FaceSubgroups[17];
                FaceParts[215].Gender = Dictionary.Gender[2];
                FaceParts[216].Group = FaceGroups[5];
                FaceParts[216].Subgroup = FaceSubgroups[17];
                FaceParts[216].Gender = Dictionary.Gender[2];
                // Part 217 goes back to FaceSubgroups[16] in the middle of the FaceSubgroups[17]
                // run. Parts sharing a subgroup are therefore not always contiguous in FaceParts,
                // and a subgroup's members cannot be found from an index range alone.
                FaceParts[217].Group = FaceGroups[5];
                FaceParts[217].Subgroup = FaceSubgroups[16];
                FaceParts[217].Gender = Dictionary.Gender[2];
                FaceParts[218].Group = FaceGroups[5];
                FaceParts[218].Subgroup = FaceSubgroups[17];
                FaceParts[218].Gender = Dictionary.Gender[1];
                FaceParts[219].Group = FaceGroups[5];
                FaceParts[219].Subgroup = FaceSubgroups[17];
                FaceParts[219].Gender = Dictionary.Gender[2];
                FaceParts[220].Group = FaceGroups[5];
                FaceParts[220].Subgroup = FaceSubgroups[17];
                FaceParts[220].Gender = Dictionary.Gender[0];
                FaceParts[221].Group = FaceGroups[5];
                FaceParts[221].Subgroup = FaceSubgroups[17];
                FaceParts[221].Gender = Dictionary.Gender[0];
                // Each face change gets a Group and then one of two payloads. Entries in
                // FaceGroups[7], [6], [8], [1] and [3] get a FacePart, and entries in
                // FaceGroups[0] and [5] get color data: a ColorType, usually with a Color. Where
                // the referenced part is configured in this method, its Group matches the change's
                // Group. For example, FaceChanges[3] carries FaceGroups[6] and points at part 176,
                // which was placed in FaceGroups[6] above.
                FaceChanges[0].Group = FaceGroups[7];
                FaceChanges[0].FacePart = FaceParts[113];
                FaceChanges[1].Group = FaceGroups[7];
                FaceChanges[1].FacePart = FaceParts[108];
                FaceChanges[2].Group = FaceGroups[7];
                FaceChanges[2].FacePart = FaceParts[105];
                FaceChanges[3].Group = FaceGroups[6];
                FaceChanges[3].FacePart = FaceParts[176];
                FaceChanges[4].Group = FaceGroups[8];
                FaceChanges[4].FacePart = FaceParts[97];
                FaceChanges[5].Group = FaceGroups[8];
                FaceChanges[5].FacePart = FaceParts[99];
                // Entries 6 to 12 all carry FaceGroups[1]. Four of their parts, 141, 143, 142 and
                // 145, were placed in FaceGroups[1] above. FaceChanges[11] receives only its Group
                // in this method, with no FacePart assignment.
                FaceChanges[6].Group = FaceGroups[1];
                FaceChanges[6].FacePart = FaceParts[141];
                FaceChanges[7].Group = FaceGroups[1];
                FaceChanges[7].FacePart = FaceParts[137];
                FaceChanges[8].Group = FaceGroups[1];
                FaceChanges[8].FacePart = FaceParts[143];
                FaceChanges[9].Group = FaceGroups[1];
                FaceChanges[9].FacePart = FaceParts[135];
                FaceChanges[10].Group = FaceGroups[1];
                FaceChanges[10].FacePart = FaceParts[142];
                FaceChanges[11].Group = FaceGroups[1];
                FaceChanges[12].Group = FaceGroups[1];
                FaceChanges[12].FacePart = FaceParts[145];
                // Entries 13, 14 and 29 pair FaceGroups[0] with ColorTypes[1] and take Colors 54,
                // 57 and 55 respectively. Entries 15, 16 and 17 share the same group, and 16 and
                // 17 also take ColorTypes[1]. None of those three receives a Color in this method,
                // so whatever Color they hold stays as it was before the call.
                FaceChanges[13].Group = FaceGroups[0];
                FaceChanges[13].ColorType = ColorTypes[1];
                FaceChanges[13].Color = Colors[54];
                FaceChanges[14].Group = FaceGroups[0];
                FaceChanges[14].ColorType = ColorTypes[1];
                FaceChanges[14].Color = Colors[57];
                FaceChanges[15].Group = FaceGroups[0];
                FaceChanges[16].Group = FaceGroups[0];
                FaceChanges[16].ColorType = ColorTypes[1];
                FaceChanges[17].Group = FaceGroups[0];
                FaceChanges[17].ColorType = ColorTypes[1];
                // Entries 18 to 22, plus 34 further down, are the FaceGroups[3] changes. Entry 18
                // gets only the group here, while 19 to 22 point at parts 39, 51, 43 and 53. Three
                // of those, 39, 51 and 43, are in part 175's RestrictedParts list, and part 53 is
                // not.
                FaceChanges[18].Group = FaceGroups[3];
                FaceChanges[19].Group = FaceGroups[3];
                FaceChanges[19].FacePart = FaceParts[39];
                FaceChanges[20].Group = FaceGroups[3];
                FaceChanges[20].FacePart = FaceParts[51];
                FaceChanges[21].Group = FaceGroups[3];
                FaceChanges[21].FacePart = FaceParts[43];
                FaceChanges[22].Group = FaceGroups[3];
                FaceChanges[22].FacePart = FaceParts[53];
                // Entries 23 to 28 pair FaceGroups[5] with ColorTypes[2], the only color type used
                // with group 5 here. They take Colors 0, 12, 19, 15, 10 and 9 in that order. The
                // color indices are not sorted, so a change's position in FaceChanges does not
                // follow its color index.
                FaceChanges[23].Group = FaceGroups[5];
                FaceChanges[23].ColorType = ColorTypes[2];
                FaceChanges[23].Color = Colors[0];
                FaceChanges[24].Group = FaceGroups[5];
                FaceChanges[24].ColorType = ColorTypes[2];
                FaceChanges[24].Color = Colors[12];
                FaceChanges[25].Group = FaceGroups[5];
                FaceChanges[25].ColorType = ColorTypes[2];
                FaceChanges[25].Color = Colors[19];
                FaceChanges[26].Group = FaceGroups[5];
                FaceChanges[26].ColorType = ColorTypes[2];
                FaceChanges[26].Color = Colors[15];
                FaceChanges[27].Group = FaceGroups[5];
                FaceChanges[27].ColorType = ColorTypes[2];
                FaceChanges[27].Color = Colors[10];
                FaceChanges[28].Group = FaceGroups[5];
                FaceChanges[28].ColorType = ColorTypes[2];
                FaceChanges[28].Color = Colors[9];
                FaceChanges[29].Group = FaceGroups[0];
                FaceChanges[29].ColorType = ColorTypes[1];
                FaceChanges[29].Color = Colors[55];
                // FaceChanges[30] is given ColorTypes[0] and Colors[39] but no Group assignment in
                // this method. It is the only entry here that uses ColorTypes[0].
                FaceChanges[30].ColorType = ColorTypes[0];
                FaceChanges[30].Color = Colors[39];
                // Entries 31 to 34 reuse targets seen earlier. Entry 32 points at part 143 like
                // entry 8, and 34 at part 39 like entry 19, each with the same group as its
                // earlier twin. Entries 31 and 33 add FaceGroups[7] changes for parts 117 and 109,
                // joining entries 0 to 2 in that group.
                FaceChanges[31].Group = FaceGroups[7];
                FaceChanges[31].FacePart = FaceParts[117];
                FaceChanges[32].Group = FaceGroups[1];
                FaceChanges[32].FacePart = FaceParts[143];
                FaceChanges[33].Group = FaceGroups[7];
                FaceChanges[33].FacePart = FaceParts[109];
                FaceChanges[34].Group = FaceGroups[3];
                FaceChanges[34].FacePart = FaceParts[39];
                // Character names are linked to a gender purely by position. Indices 0 to 99 (100
                // names) take Dictionary.Gender[2], and indices 100 to 231 (132 names) take
                // Dictionary.Gender[1]; no name gets Dictionary.Gender[0] here. Inserting or
                // removing a name before index 231 in CharacterNames changes which gender each
                // later name receives.
                CharacterNames[0].Gender = Dictionary.Gender[2];
                CharacterNames[1].Gender = Dictionary.Gender[2];
                CharacterNames[2].Gender = Dictionary.Gender[2];
                CharacterNames[3].Gender = Dictionary.Gender[2];
                CharacterNames[4].Gender = Dictionary.Gender[2];
                CharacterNames[5].Gender = Dictionary.Gender[2];
                CharacterNames[6].Gender = Dictionary.Gender[2];
                CharacterNames[7].Gender = Dictionary.Gender[2];
                CharacterNames[8].Gender = Dictionary.Gender[2];
                CharacterNames[9].Gender = Dictionary.Gender[2];
                CharacterNames[10].Gender = Dictionary.Gender[2];
                CharacterNames[11].Gender = Dictionary.Gender[2];
                CharacterNames[12].Gender = Dictionary.Gender[2];
                CharacterNames[13].Gender = Dictionary.Gender[2];
                CharacterNames[14].Gender = Dictionary.Gender[2];
                CharacterNames[15].Gender = Dictionary.Gender[2];
                CharacterNames[16].Gender = Dictionary.Gender[2];
                CharacterNames[17].Gender = Dictionary.Gender[2];
                CharacterNames[18].Gender = Dictionary.Gender[2];
                CharacterNames[19].Gender = Dictionary.Gender[2];
                CharacterNames[20].Gender = Dictionary.Gender[2];
                CharacterNames[21].Gender = Dictionary.Gender[2];
                CharacterNames[22].Gender = Dictionary.Gender[2];
                CharacterNames[23].Gender = Dictionary.Gender[2];
                CharacterNames[24].Gender = Dictionary.Gender[2];
                CharacterNames[25].Gender = Dictionary.Gender[2];
                CharacterNames[26].Gender = Dictionary.Gender[2];
                CharacterNames[27].Gender = Dictionary.Gender[2];
                CharacterNames[28].Gender = Dictionary.Gender[2];
                CharacterNames[29].Gender = Dictionary.Gender[2];
                CharacterNames[30].Gender = Dictionary.Gender[2];
                CharacterNames[31].Gender = Dictionary.Gender[2];
                CharacterNames[32].Gender = Dictionary.Gender[2];
                CharacterNames[33].Gender = Dictionary.Gender[2];
                CharacterNames[34].Gender = Dictionary.Gender[2];
                CharacterNames[35].Gender = Dictionary.Gender[2];
                CharacterNames[36].Gender = Dictionary.Gender[2];
                CharacterNames[37].Gender = Dictionary.Gender[2];
                CharacterNames[38].Gender = Dictionary.Gender[2];
                CharacterNames[39].Gender = Dictionary.Gender[2];
                CharacterNames[40].Gender = Dictionary.Gender[2];
                CharacterNames[41].Gender = Dictionary.Gender[2];
                CharacterNames[42].Gender = Dictionary.Gender[2];
                CharacterNames[43].Gender = Dictionary.Gender[2];
                CharacterNames[44].Gender = Dictionary.Gender[2];
                CharacterNames[45].Gender = Dictionary.Gender[2];
                CharacterNames[46].Gender = Dictionary.Gender[2];
                CharacterNames[47].Gender = Dictionary.Gender[2];
                CharacterNames[48].Gender = Dictionary.Gender[2];
                CharacterNames[49].Gender = Dictionary.Gender[2];
                CharacterNames[50].Gender = Dictionary.Gender[2];
                CharacterNames[51].Gender = Dictionary.Gender[2];
                CharacterNames[52].Gender = Dictionary.Gender[2];
                CharacterNames[53].Gender = Dictionary.Gender[2];
                CharacterNames[54].Gender = Dictionary.Gender[2];
                CharacterNames[55].Gender = Dictionary.Gender[2];
                CharacterNames[56].Gender = Dictionary.Gender[2];
                CharacterNames[57].Gender = Dictionary.Gender[2];
                CharacterNames[58].Gender = Dictionary.Gender[2];
                CharacterNames[59].Gender = Dictionary.Gender[2];
                CharacterNames[60].Gender = Dictionary.Gender[2];
                CharacterNames[61].Gender = Dictionary.Gender[2];
                CharacterNames[62].Gender = Dictionary.Gender[2];
                CharacterNames[63].Gender = Dictionary.Gender[2];
                CharacterNames[64].Gender = Dictionary.Gender[2];
                CharacterNames[65].Gender = Dictionary.Gender[2];
                CharacterNames[66].Gender = Dictionary.Gender[2];
                CharacterNames[67].Gender = Dictionary.Gender[2];
                CharacterNames[68].Gender = Dictionary.Gender[2];
                CharacterNames[69].Gender = Dictionary.Gender[2];
                CharacterNames[70].Gender = Dictionary.Gender[2];
                CharacterNames[71].Gender = Dictionary.Gender[2];
                CharacterNames[72].Gender = Dictionary.Gender[2];
                CharacterNames[73].Gender = Dictionary.Gender[2];
                CharacterNames[74].Gender = Dictionary.Gender[2];
                CharacterNames[75].Gender = Dictionary.Gender[2];
                CharacterNames[76].Gender = Dictionary.Gender[2];
                CharacterNames[77].Gender = Dictionary.Gender[2];
                CharacterNames[78].Gender = Dictionary.Gender[2];
                CharacterNames[79].Gender = Dictionary.Gender[2];
                CharacterNames[80].Gender = Dictionary.Gender[2];
                CharacterNames[81].Gender = Dictionary.Gender[2];
                CharacterNames[82].Gender = Dictionary.Gender[2];
                CharacterNames[83].Gender = Dictionary.Gender[2];
                CharacterNames[84].Gender = Dictionary.Gender[2];
                CharacterNames[85].Gender = Dictionary.Gender[2];
                CharacterNames[86].Gender = Dictionary.Gender[2];
                CharacterNames[87].Gender = Dictionary.Gender[2];
                CharacterNames[88].Gender = Dictionary.Gender[2];
                CharacterNames[89].Gender = Dictionary.Gender[2];
                CharacterNames[90].Gender = Dictionary.Gender[2];
                CharacterNames[91].Gender = Dictionary.Gender[2];
                CharacterNames[92].Gender = Dictionary.Gender[2];
                CharacterNames[93].Gender = Dictionary.Gender[2];
                CharacterNames[94].Gender = Dictionary.Gender[2];
                CharacterNames[95].Gender = Dictionary.Gender[2];
                CharacterNames[96].Gender = Dictionary.Gender[2];
                CharacterNames[97].Gender = Dictionary.Gender[2];
                CharacterNames[98].Gender = Dictionary.Gender[2];
                CharacterNames[99].Gender = Dictionary.Gender[2];
                // Index 100 is the first name assigned Dictionary.Gender[1]. The run continues
                // without gaps up to index 231, the highest CharacterNames index touched here.
                CharacterNames[100].Gender = Dictionary.Gender[1];
                CharacterNames[101].Gender = Dictionary.Gender[1];
                CharacterNames[102].Gender = Dictionary.Gender[1];
                CharacterNames[103].Gender = Dictionary.Gender[1];
                CharacterNames[104].Gender = Dictionary.Gender[1];
                CharacterNames[105].Gender = Dictionary.Gender[1];
                CharacterNames[106].Gender = Dictionary.Gender[1];
                CharacterNames[107].Gender = Dictionary.Gender[1];
                CharacterNames[108].Gender = Dictionary.Gender[1];
                CharacterNames[109].Gender = Dictionary.Gender[1];
                CharacterNames[110].Gender = Dictionary.Gender[1];
                CharacterNames[111].Gender = Dictionary.Gender[1];
                CharacterNames[112].Gender = Dictionary.Gender[1];
                CharacterNames[113].Gender = Dictionary.Gender[1];
                CharacterNames[114].Gender = Dictionary.Gender[1];
                CharacterNames[115].Gender = Dictionary.Gender[1];
                CharacterNames[116].Gender = Dictionary.Gender[1];
                CharacterNames[117].Gender = Dictionary.Gender[1];
                CharacterNames[118].Gender = Dictionary.Gender[1];
                CharacterNames[119].Gender = Dictionary.Gender[1];
                CharacterNames[120].Gender = Dictionary.Gender[1];
                CharacterNames[121].Gender = Dictionary.Gender[1];
                CharacterNames[122].Gender = Dictionary.Gender[1];
                CharacterNames[123].Gender = Dictionary.Gender[1];
                CharacterNames[124].Gender = Dictionary.Gender[1];
                CharacterNames[125].Gender = Dictionary.Gender[1];
                CharacterNames[126].Gender = Dictionary.Gender[1];
                CharacterNames[127].Gender = Dictionary.Gender[1];
                CharacterNames[128].Gender = Dictionary.Gender[1];
                CharacterNames[129].Gender = Dictionary.Gender[1];
                CharacterNames[130].Gender = Dictionary.Gender[1];
                CharacterNames[131].Gender = Dictionary.Gender[1];
                CharacterNames[132].Gender = Dictionary.Gender[1];
                CharacterNames[133].Gender = Dictionary.Gender[1];
                CharacterNames[134].Gender = Dictionary.Gender[1];
                CharacterNames[135].Gender = Dictionary.Gender[1];
                CharacterNames[136].Gender = Dictionary.Gender[1];
                CharacterNames[137].Gender = Dictionary.Gender[1];
                CharacterNames[138].Gender = Dictionary.Gender[1];
                CharacterNames[139].Gender = Dictionary.Gender[1];
                CharacterNames[140].Gender = Dictionary.Gender[1];
                CharacterNames[141].Gender = Dictionary.Gender[1];
                CharacterNames[142].Gender = Dictionary.Gender[1];
                CharacterNames[143].Gender = Dictionary.Gender[1];
                CharacterNames[144].Gender = Dictionary.Gender[1];
                CharacterNames[145].Gender = Dictionary.Gender[1];
                CharacterNames[146].Gender = Dictionary.Gender[1];
                CharacterNames[147].Gender = Dictionary.Gender[1];
                CharacterNames[148].Gender = Dictionary.Gender[1];
                CharacterNames[149].Gender = Dictionary.Gender[1];
                CharacterNames[150].Gender = Dictionary.Gender[1];
                CharacterNames[151].Gender = Dictionary.Gender[1];
                CharacterNames[152].Gender = Dictionary.Gender[1];
                CharacterNames[153].Gender = Dictionary.Gender[1];
                CharacterNames[154].Gender = Dictionary.Gender[1];
                CharacterNames[155].Gender = Dictionary.Gender[1];
                CharacterNames[156].Gender = Dictionary.Gender[1];
                CharacterNames[157].Gender = Dictionary.Gender[1];
                CharacterNames[158].Gender = Dictionary.Gender[1];
                CharacterNames[159].Gender = Dictionary.Gender[1];
                CharacterNames[160].Gender = Dictionary.Gender[1];
                CharacterNames[161].Gender = Dictionary.Gender[1];
                CharacterNames[162].Gender = Dictionary.Gender[1];
                CharacterNames[163].Gender = Dictionary.Gender[1];
                CharacterNames[164].Gender = Dictionary.Gender[1];
                CharacterNames[165].Gender = Dictionary.Gender[1];
                CharacterNames[166].Gender = Dictionary.Gender[1];
                CharacterNames[167].Gender = Dictionary.Gender[1];
                CharacterNames[168].Gender = Dictionary.Gender[1];
                CharacterNames[169].Gender = Dictionary.Gender[1];
                CharacterNames[170].Gender = Dictionary.Gender[1];
                CharacterNames[171].Gender = Dictionary.Gender[1];
                CharacterNames[172].Gender = Dictionary.Gender[1];
                CharacterNames[173].Gender = Dictionary.Gender[1];
                CharacterNames[174].Gender = Dictionary.Gender[1];
                CharacterNames[175].Gender = Dictionary.Gender[1];
                CharacterNames[176].Gender = Dictionary.Gender[1];
                CharacterNames[177].Gender = Dictionary.Gender[1];
                CharacterNames[178].Gender = Dictionary.Gender[1];
                CharacterNames[179].Gender = Dictionary.Gender[1];
                CharacterNames[180].Gender = Dictionary.Gender[1];
                CharacterNames[181].Gender = Dictionary.Gender[1];
                CharacterNames[182].Gender = Dictionary.Gender[1];
                CharacterNames[183].Gender = Dictionary.Gender[1];
                CharacterNames[184].Gender = Dictionary.Gender[1];
                CharacterNames[185].Gender = Dictionary.Gender[1];
                CharacterNames[186].Gender = Dictionary.Gender[1];
                CharacterNames[187].Gender = Dictionary.Gender[1];
                CharacterNames[188].Gender = Dictionary.Gender[1];
                CharacterNames[189].Gender = Dictionary.Gender[1];
                CharacterNames[190].Gender = Dictionary.Gender[1];
                CharacterNames[191].Gender = Dictionary.Gender[1];
                CharacterNames[192].Gender = Dictionary.Gender[1];
                CharacterNames[193].Gender = Dictionary.Gender[1];
                CharacterNames[194].Gender = Dictionary.Gender[1];
                CharacterNames[195].Gender = Dictionary.Gender[1];
                CharacterNames[196].Gender = Dictionary.Gender[1];
                CharacterNames[197].Gender = Dictionary.Gender[1];
                CharacterNames[198].Gender = Dictionary.Gender[1];
                CharacterNames[199].Gender = Dictionary.Gender[1];
                CharacterNames[200].Gender = Dictionary.Gender[1];
                CharacterNames[201].Gender = Dictionary.Gender[1];
                CharacterNames[202].Gender = Dictionary.Gender[1];
                CharacterNames[203].Gender = Dictionary.Gender[1];
                CharacterNames[204].Gender = Dictionary.Gender[1];
                CharacterNames[205].Gender = Dictionary.Gender[1];
                CharacterNames[206].Gender = Dictionary.Gender[1];
                CharacterNames[207].Gender = Dictionary.Gender[1];
                CharacterNames[208].Gender = Dictionary.Gender[1];
                CharacterNames[209].Gender = Dictionary.Gender[1];
                CharacterNames[210].Gender = Dictionary.Gender[1];
                CharacterNames[211].Gender = Dictionary.Gender[1];
                CharacterNames[212].Gender = Dictionary.Gender[1];
                CharacterNames[213].Gender = Dictionary.Gender[1];
                CharacterNames[214].Gender = Dictionary.Gender[1];
                CharacterNames[215].Gender = Dictionary.Gender[1];
                CharacterNames[216].Gender = Dictionary.Gender[1];
                CharacterNames[217].Gender = Dictionary.Gender[1];
                CharacterNames[218].Gender = Dictionary.Gender[1];
                CharacterNames[219].Gender = Dictionary.Gender[1];
                CharacterNames[220].Gender = Dictionary.Gender[1];
                CharacterNames[221].Gender = Dictionary.Gender[1];
                CharacterNames[222].Gender = Dictionary.Gender[1];
                CharacterNames[223].Gender = Dictionary.Gender[1];
                CharacterNames[224].Gender = Dictionary.Gender[1];
                CharacterNames[225].Gender = Dictionary.Gender[1];
                CharacterNames[226].Gender = Dictionary.Gender[1];
                CharacterNames[227].Gender = Dictionary.Gender[1];
                CharacterNames[228].Gender = Dictionary.Gender[1];
                CharacterNames[229].Gender = Dictionary.Gender[1];
                CharacterNames[230].Gender = Dictionary.Gender[1];
                CharacterNames[231].Gender = Dictionary.Gender[1];
                // Stats 0, 1, 2, 3 and 5 get ConditionTokens 2, 20, 5, 19 and 6 as their
                // TokenType, and Stats 4 and 6 get no token here. The same token objects reappear
                // below. Personal traits 6 to 13 use tokens 2, 5, 19 and 6 as modifier objects,
                // and PoisonTraits[0] uses token 20. Those traits therefore share tokens with
                // Stats 0, 2, 3, 5 and 1.
                Stats[0].TokenType = ConditionTokens[2];
                Stats[1].TokenType = ConditionTokens[20];
                Stats[2].TokenType = ConditionTokens[5];
                Stats[3].TokenType = ConditionTokens[19];
                Stats[5].TokenType = ConditionTokens[6];
                // Stats[7] is tied to Stats[8] through MaxValueStat, which holds a reference to
                // another stat rather than a number. Reordering Stats changes which stat Stats[7]
                // refers to.
                Stats[7].MaxValueStat = Stats[8];
                // NewCharacters[0] receives GeneratedDecks[0] as its Deck; it is the only
                // NewCharacters entry linked here.
                NewCharacters[0].Deck = GeneratedDecks[0];
                // Trait roll tables are filled slot by slot: each Rolls[n] gets one Trait, and
                // tables 0 to 11 then get TraitGroups[0]. Tables 0 to 11 hold 4, 2, 4, 2, 1, 4, 4,
                // 2, 2, 8, 4 and 2 slots, 39 in all, drawn only from PersonalTraits. Every
                // PersonalTraits index from 0 to 40 except 14 and 15 appears in exactly one of
                // them. Rolls must already contain each slot written, since assignment goes
                // through an existing element's Trait field.
                TraitRolls[0].Rolls[0].Trait = PersonalTraits[20];
                TraitRolls[0].Rolls[1].Trait = PersonalTraits[21];
                TraitRolls[0].Rolls[2].Trait = PersonalTraits[22];
                TraitRolls[0].Rolls[3].Trait = PersonalTraits[23];
                TraitRolls[0].TraitGroup = TraitGroups[0];
                TraitRolls[1].Rolls[0].Trait = PersonalTraits[24];
                TraitRolls[1].Rolls[1].Trait = PersonalTraits[25];
                TraitRolls[1].TraitGroup = TraitGroups[0];
                TraitRolls[2].Rolls[0].Trait = PersonalTraits[26];
                TraitRolls[2].Rolls[1].Trait = PersonalTraits[27];
                TraitRolls[2].Rolls[2].Trait = PersonalTraits[28];
                TraitRolls[2].Rolls[3].Trait = PersonalTraits[29];
                TraitRolls[2].TraitGroup = TraitGroups[0];
                TraitRolls[3].Rolls[0].Trait = PersonalTraits[30];
                TraitRolls[3].Rolls[1].Trait = PersonalTraits[31];
                TraitRolls[3].TraitGroup = TraitGroups[0];
                TraitRolls[4].Rolls[0].Trait = PersonalTraits[32];
                TraitRolls[4].TraitGroup = TraitGroups[0];
                TraitRolls[5].Rolls[0].Trait = PersonalTraits[33];
                TraitRolls[5].Rolls[1].Trait = PersonalTraits[34];
                TraitRolls[5].Rolls[2].Trait = PersonalTraits[35];
                TraitRolls[5].Rolls[3].Trait = PersonalTraits[36];
                TraitRolls[5].TraitGroup = TraitGroups[0];
                // Table 6 stores traits 37, 39, 38 and 40 in that slot order. Given the modifiers
                // set further down, slots 0 and 1 hold the two traits whose ability object is
                // CreatureRealms[2], one with AbilityBases[57] and one with [58]. Slots 2 and 3
                // hold the two traits that use CreatureRealms[1].
                TraitRolls[6].Rolls[0].Trait = PersonalTraits[37];
                TraitRolls[6].Rolls[1].Trait = PersonalTraits[39];
                TraitRolls[6].Rolls[2].Trait = PersonalTraits[38];
                TraitRolls[6].Rolls[3].Trait = PersonalTraits[40];
                TraitRolls[6].TraitGroup = TraitGroups[0];
                // From table 7 on, the tables walk PersonalTraits downward in blocks: 18 to 19,
                // then 16 to 17, 6 to 13, 2 to 5, and finally 0 to 1 in table 11.
                TraitRolls[7].Rolls[0].Trait = PersonalTraits[18];
                TraitRolls[7].Rolls[1].Trait = PersonalTraits[19];
                TraitRolls[7].TraitGroup = TraitGroups[0];
                TraitRolls[8].Rolls[0].Trait = PersonalTraits[16];
                TraitRolls[8].Rolls[1].Trait = PersonalTraits[17];
                TraitRolls[8].TraitGroup = TraitGroups[0];
                // Table 9 is the largest at eight slots, holding traits 6 to 13. Those traits come
                // in pairs that share a ConditionTokens modifier object (2, 5, 19 and 6), so the
                // table covers four tokens with two traits each. For example, slots 0 and 1 hold
                // traits 6 and 7, both tied to ConditionTokens[2], the TokenType of Stats[0].
                TraitRolls[9].Rolls[0].Trait = PersonalTraits[6];
                TraitRolls[9].Rolls[1].Trait = PersonalTraits[7];
                TraitRolls[9].Rolls[2].Trait = PersonalTraits[8];
                TraitRolls[9].Rolls[3].Trait = PersonalTraits[9];
                TraitRolls[9].Rolls[4].Trait = PersonalTraits[10];
                TraitRolls[9].Rolls[5].Trait = PersonalTraits[11];
                TraitRolls[9].Rolls[6].Trait = PersonalTraits[12];
                TraitRolls[9].Rolls[7].Trait = PersonalTraits[13];
                TraitRolls[9].TraitGroup = TraitGroups[0];
                TraitRolls[10].Rolls[0].Trait = PersonalTraits[2];
                TraitRolls[10].Rolls[1].Trait = PersonalTraits[3];
                TraitRolls[10].Rolls[2].Trait = PersonalTraits[4];
                TraitRolls[10].Rolls[3].Trait = PersonalTraits[5];
                TraitRolls[10].TraitGroup = TraitGroups[0];
                TraitRolls[11].Rolls[0].Trait = PersonalTraits[0];
                TraitRolls[11].Rolls[1].Trait = PersonalTraits[1];
                TraitRolls[11].TraitGroup = TraitGroups[0];
                // Tables 12 to 14 draw from Injuries, DiseaseTraits and PoisonTraits and are given
                // no TraitGroup in this method. Table 12 has six slots, with Injuries[0] written
                // into both slot 0 and slot 1, followed by Injuries 1 to 4 in slots 2 to 5. The
                // same injury object therefore occupies two of the six slots.
                TraitRolls[12].Rolls[0].Trait = Injuries[0];
                TraitRolls[12].Rolls[1].Trait = Injuries[0];
                TraitRolls[12].Rolls[2].Trait = Injuries[1];
                TraitRolls[12].Rolls[3].Trait = Injuries[2];
                TraitRolls[12].Rolls[4].Trait = Injuries[3];
                TraitRolls[12].Rolls[5].Trait = Injuries[4];
                // Table 13 stores the three disease traits in the order 0, 2, 1, so slot index and
                // disease index differ for slots 1 and 2. Table 14 stores poison traits 0 to 2 in
                // index order.
                TraitRolls[13].Rolls[0].Trait = DiseaseTraits[0];
                TraitRolls[13].Rolls[1].Trait = DiseaseTraits[2];
                TraitRolls[13].Rolls[2].Trait = DiseaseTraits[1];
                TraitRolls[14].Rolls[0].Trait = PoisonTraits[0];
                TraitRolls[14].Rolls[1].Trait = PoisonTraits[1];
                TraitRolls[14].Rolls[2].Trait = PoisonTraits[2];
                // Each of the five injuries names one stat through ChangeStat[0]: injury 0 uses
                // Stats[3], 1 uses Stats[1], 2 uses Stats[5], 3 uses Stats[4] and 4 uses Stats[2].
                // Each of Stats 1 to 5 is named by exactly one injury, and Stats[0] by none.
                Injuries[0].ChangeStat[0].Type = Stats[3];
                Injuries[1].ChangeStat[0].Type = Stats[1];
                Injuries[2].ChangeStat[0].Type = Stats[5];
                Injuries[3].ChangeStat[0].Type = Stats[4];
                Injuries[4].ChangeStat[0].Type = Stats[2];
                // Each disease trait has one modifier tied to a different season: disease 0 to
                // Seasons[1], disease 1 to Seasons[0] and disease 2 to Seasons[2]. Diseases 0 and
                // 1 use AbilityBases[3] with ConditionTokens 1 and 4 as the object. Disease 2 uses
                // AbilityBases[35], sets no object and joins TraitGroups[1].
                DiseaseTraits[0].Modifiers[0].Season = Seasons[1];
                DiseaseTraits[0].Modifiers[0].Abilities[0].Type = AbilityBases[3];
                DiseaseTraits[0].Modifiers[0].Abilities[0].Object = ConditionTokens[1];
                DiseaseTraits[1].Modifiers[0].Season = Seasons[0];
                DiseaseTraits[1].Modifiers[0].Abilities[0].Type = AbilityBases[3];
                DiseaseTraits[1].Modifiers[0].Abilities[0].Object = ConditionTokens[4];
                DiseaseTraits[2].Modifiers[0].Season = Seasons[2];
                DiseaseTraits[2].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                DiseaseTraits[2].Groups[0] = TraitGroups[1];
                // Each of the eight progressions has four ordered slots, each filled with an
                // injury converted to Trait by the explicit cast. Progressions 0 to 3 hold
                // Injuries[0] in all four slots. Progressions 4 to 7 hold Injuries[0] in slots 0
                // to 2 and then Injuries[k minus 3] in slot 3, where k is the progression index.
                // For example, progression 6 ends with Injuries[3], whose ChangeStat[0] points at
                // Stats[4].
                TraitProgression[0].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[0].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[0].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[0].TraitOrder[3] = (Trait)Injuries[0];
                TraitProgression[1].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[1].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[1].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[1].TraitOrder[3] = (Trait)Injuries[0];
                TraitProgression[2].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[2].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[2].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[2].TraitOrder[3] = (Trait)Injuries[0];
                TraitProgression[3].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[3].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[3].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[3].TraitOrder[3] = (Trait)Injuries[0];
                TraitProgression[4].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[4].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[4].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[4].TraitOrder[3] = (Trait)Injuries[1];
                TraitProgression[5].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[5].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[5].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[5].TraitOrder[3] = (Trait)Injuries[2];
                TraitProgression[6].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[6].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[6].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[6].TraitOrder[3] = (Trait)Injuries[3];
                TraitProgression[7].TraitOrder[0] = (Trait)Injuries[0];
                TraitProgression[7].TraitOrder[1] = (Trait)Injuries[0];
                TraitProgression[7].TraitOrder[2] = (Trait)Injuries[0];
                TraitProgression[7].TraitOrder[3] = (Trait)Injuries[4];
                // Conditions[0] gets TraitGroups[8] in its first Groups slot; it is the only
                // Conditions entry linked here.
                Conditions[0].Groups[0] = TraitGroups[8];
                // Each mood scheme has three states in slots 0 to 2. Happy schemes list their mood
                // traits in ascending index: scheme 0 has 27, 28, 29, scheme 1 has 24, 25, 26, and
                // scheme 2 has 18, 19, 20. Each scheme's three traits share one modifier setup
                // assigned below, for instance AbilityBases[35] with TraitGroups[1] for traits 27
                // to 29.
                HappyMoodSchemes[0].MoodStates[0].Trait = MoodTraits[27];
                HappyMoodSchemes[0].MoodStates[1].Trait = MoodTraits[28];
                HappyMoodSchemes[0].MoodStates[2].Trait = MoodTraits[29];
                HappyMoodSchemes[1].MoodStates[0].Trait = MoodTraits[24];
                HappyMoodSchemes[1].MoodStates[1].Trait = MoodTraits[25];
                HappyMoodSchemes[1].MoodStates[2].Trait = MoodTraits[26];
                HappyMoodSchemes[2].MoodStates[0].Trait = MoodTraits[18];
                HappyMoodSchemes[2].MoodStates[1].Trait = MoodTraits[19];
                HappyMoodSchemes[2].MoodStates[2].Trait = MoodTraits[20];
                // Sad schemes list their traits in descending index, so state 0 holds the highest
                // index. Scheme 0 runs 17, 16, 15; scheme 1 runs 11, 10, 9; scheme 2 runs 8, 7, 6;
                // scheme 3 runs 5, 4, 3; and scheme 4 runs 2, 1, 0. Each triple is one of the
                // uniform blocks set up below, so all three states of a scheme share a single
                // stat, check or ability target.
                SadMoodSchemes[0].MoodStates[0].Trait = MoodTraits[17];
                SadMoodSchemes[0].MoodStates[1].Trait = MoodTraits[16];
                SadMoodSchemes[0].MoodStates[2].Trait = MoodTraits[15];
                SadMoodSchemes[1].MoodStates[0].Trait = MoodTraits[11];
                SadMoodSchemes[1].MoodStates[1].Trait = MoodTraits[10];
                SadMoodSchemes[1].MoodStates[2].Trait = MoodTraits[9];
                SadMoodSchemes[2].MoodStates[0].Trait = MoodTraits[8];
                SadMoodSchemes[2].MoodStates[1].Trait = MoodTraits[7];
                SadMoodSchemes[2].MoodStates[2].Trait = MoodTraits[6];
                SadMoodSchemes[3].MoodStates[0].Trait = MoodTraits[5];
                SadMoodSchemes[3].MoodStates[1].Trait = MoodTraits[4];
                SadMoodSchemes[3].MoodStates[2].Trait = MoodTraits[3];
                SadMoodSchemes[4].MoodStates[0].Trait = MoodTraits[2];
                SadMoodSchemes[4].MoodStates[1].Trait = MoodTraits[1];
                SadMoodSchemes[4].MoodStates[2].Trait = MoodTraits[0];
                // Mood traits are configured in ten triples, and within a triple every trait gets
                // the same target. The targets are ModifierChecks[6] for 0 to 2, AbilityBases[25]
                // for 3 to 5, Stats[4] for 6 to 8, AbilityBases[35] for 9 to 11, Stats[0] for 12
                // to 14, Stats[1] for 15 to 17, AbilityBases[2] for 18 to 20, AbilityBases[52] for
                // 21 to 23, AbilityBases[3] for 24 to 26 and AbilityBases[35] for 27 to 29. The
                // target sits in Modifiers[0].Object, Modifiers[0].Abilities[0].Type or
                // ChangeStat[0].Type.
                MoodTraits[0].Modifiers[0].Object = ModifierChecks[6];
                MoodTraits[1].Modifiers[0].Object = ModifierChecks[6];
                MoodTraits[2].Modifiers[0].Object = ModifierChecks[6];
                MoodTraits[3].Modifiers[0].Abilities[0].Type = AbilityBases[25];
                MoodTraits[4].Modifiers[0].Abilities[0].Type = AbilityBases[25];
                MoodTraits[5].Modifiers[0].Abilities[0].Type = AbilityBases[25];
                MoodTraits[6].ChangeStat[0].Type = Stats[4];
                MoodTraits[7].ChangeStat[0].Type = Stats[4];
                MoodTraits[8].ChangeStat[0].Type = Stats[4];
                // Every mood or disease trait given AbilityBases[35] here also gets TraitGroups[1]
                // in Groups[0]: mood traits 9 to 11 and 27 to 29 and DiseaseTraits[2].
                // NegativeMoodTraits[0] uses AbilityBases[35] without receiving a group in this
                // method.
                MoodTraits[9].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                MoodTraits[9].Groups[0] = TraitGroups[1];
                MoodTraits[10].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                MoodTraits[10].Groups[0] = TraitGroups[1];
                MoodTraits[11].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                MoodTraits[11].Groups[0] = TraitGroups[1];
                MoodTraits[12].ChangeStat[0].Type = Stats[0];
                MoodTraits[13].ChangeStat[0].Type = Stats[0];
                MoodTraits[14].ChangeStat[0].Type = Stats[0];
                MoodTraits[15].ChangeStat[0].Type = Stats[1];
                MoodTraits[16].ChangeStat[0].Type = Stats[1];
                MoodTraits[17].ChangeStat[0].Type = Stats[1];
                MoodTraits[18].Modifiers[0].Abilities[0].Type = AbilityBases[2];
                MoodTraits[19].Modifiers[0].Abilities[0].Type = AbilityBases[2];
                MoodTraits[20].Modifiers[0].Abilities[0].Type = AbilityBases[2];
                MoodTraits[21].Modifiers[0].Abilities[0].Type = AbilityBases[52];
                MoodTraits[22].Modifiers[0].Abilities[0].Type = AbilityBases[52];
                MoodTraits[23].Modifiers[0].Abilities[0].Type = AbilityBases[52];
                // Every use of AbilityBases[3] in this method also sets an ability Object from
                // ConditionTokens. Token 24 goes to mood traits 24 to 26 and InspirationTraits[3],
                // tokens 1 and 4 to the first two diseases, and token 20 to PoisonTraits[0].
                MoodTraits[24].Modifiers[0].Abilities[0].Type = AbilityBases[3];
                MoodTraits[24].Modifiers[0].Abilities[0].Object = ConditionTokens[24];
                MoodTraits[25].Modifiers[0].Abilities[0].Type = AbilityBases[3];
                MoodTraits[25].Modifiers[0].Abilities[0].Object = ConditionTokens[24];
                MoodTraits[26].Modifiers[0].Abilities[0].Type = AbilityBases[3];
                MoodTraits[26].Modifiers[0].Abilities[0].Object = ConditionTokens[24];
                MoodTraits[27].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                MoodTraits[27].Groups[0] = TraitGroups[1];
                MoodTraits[28].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                MoodTraits[28].Groups[0] = TraitGroups[1];
                MoodTraits[29].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                MoodTraits[29].Groups[0] = TraitGroups[1];
                // Personal traits 0 to 19, and 24 with 25, come in consecutive pairs that share
                // one modifier Object. That object is either a ModifierChecks entry or a
                // ConditionTokens entry: 0 and 1 use check 22, 2 and 3 check 19, 4 and 5 check 20,
                // and 6 to 13 use tokens. The Object field therefore holds references of different
                // kinds depending on the trait.
                PersonalTraits[0].Modifiers[0].Object = ModifierChecks[22];
                PersonalTraits[1].Modifiers[0].Object = ModifierChecks[22];
                PersonalTraits[2].Modifiers[0].Object = ModifierChecks[19];
                PersonalTraits[3].Modifiers[0].Object = ModifierChecks[19];
                PersonalTraits[4].Modifiers[0].Object = ModifierChecks[20];
                PersonalTraits[5].Modifiers[0].Object = ModifierChecks[20];
                PersonalTraits[6].Modifiers[0].Object = ConditionTokens[2];
                PersonalTraits[7].Modifiers[0].Object = ConditionTokens[2];
                PersonalTraits[8].Modifiers[0].Object = ConditionTokens[5];
                PersonalTraits[9].Modifiers[0].Object = ConditionTokens[5];
                PersonalTraits[10].Modifiers[0].Object = ConditionTokens[19];
                PersonalTraits[11].Modifiers[0].Object = ConditionTokens[19];
                PersonalTraits[12].Modifiers[0].Object = ConditionTokens[6];
                PersonalTraits[13].Modifiers[0].Object = ConditionTokens[6];
                // Traits 14 and 15 combine a modifier check, ModifierChecks[23], with an ability,
                // AbilityBases[47] on Stats[6]. Every use of AbilityBases[47] in this method names
                // Stats[6] as its object: personal traits 14, 15, 32, 35 and 36, and
                // PoisonTraits[1].
                PersonalTraits[14].Modifiers[0].Object = ModifierChecks[23];
                PersonalTraits[14].Modifiers[0].Abilities[0].Type = AbilityBases[47];
                PersonalTraits[14].Modifiers[0].Abilities[0].Object = Stats[6];
                PersonalTraits[15].Modifiers[0].Object = ModifierChecks[23];
                PersonalTraits[15].Modifiers[0].Abilities[0].Type = AbilityBases[47];
                PersonalTraits[15].Modifiers[0].Abilities[0].Object = Stats[6];
                // Traits 16 and 17 share ModifierChecks[18], and 18 and 19 share
                // ModifierChecks[17]; roll tables 8 and 7 each hold one of these pairs.
                PersonalTraits[16].Modifiers[0].Object = ModifierChecks[18];
                PersonalTraits[17].Modifiers[0].Object = ModifierChecks[18];
                PersonalTraits[18].Modifiers[0].Object = ModifierChecks[17];
                PersonalTraits[19].Modifiers[0].Object = ModifierChecks[17];
                // Traits 20 to 23 fill roll table 0 and break the pairing pattern: 20 and 22 both
                // use ModifierChecks[1], 21 uses [0] and 23 uses [2]. Only 20, 21 and 22 receive
                // TraitGroups[2], so in table 0 the slot holding trait 23 points at a trait with
                // no group link set here.
                PersonalTraits[20].Modifiers[0].Object = ModifierChecks[1];
                PersonalTraits[20].Groups[0] = TraitGroups[2];
                PersonalTraits[21].Modifiers[0].Object = ModifierChecks[0];
                PersonalTraits[21].Groups[0] = TraitGroups[2];
                PersonalTraits[22].Modifiers[0].Object = ModifierChecks[1];
                PersonalTraits[22].Groups[0] = TraitGroups[2];
                PersonalTraits[23].Modifiers[0].Object = ModifierChecks[2];
                PersonalTraits[24].Modifiers[0].Object = ModifierChecks[9];
                PersonalTraits[25].Modifiers[0].Object = ModifierChecks[9];
                // Traits 26 to 29 fill roll table 2 and carry abilities rather than modifier
                // objects. Traits 26 and 27 use AbilityBases[55] with no object, while 28 and 29
                // use AbilityBases[56] with ConditionTokens 19 and 24 respectively. Token 19 is
                // also the TokenType of Stats[3].
                PersonalTraits[26].Modifiers[0].Abilities[0].Type = AbilityBases[55];
                PersonalTraits[27].Modifiers[0].Abilities[0].Type = AbilityBases[55];
                PersonalTraits[28].Modifiers[0].Abilities[0].Type = AbilityBases[56];
                PersonalTraits[28].Modifiers[0].Abilities[0].Object = ConditionTokens[19];
                PersonalTraits[29].Modifiers[0].Abilities[0].Type = AbilityBases[56];
                PersonalTraits[29].Modifiers[0].Abilities[0].Object = ConditionTokens[24];
                // Traits 30 and 31, which fill table 3, share ModifierChecks[6], the same check
                // used by mood traits 0 to 2 and NegativeMoodTraits[1].
                PersonalTraits[30].Modifiers[0].Object = ModifierChecks[6];
                PersonalTraits[31].Modifiers[0].Object = ModifierChecks[6];
                // Trait 32, alone in table 4, sets both a modifier check (ModifierChecks[5]) and
                // an AbilityBases[47] ability on Stats[6]. Traits 33 and 34 share
                // ModifierChecks[15], and 35 and 36 carry only the AbilityBases[47] ability.
                // Together, 33 to 36 make up table 5.
                PersonalTraits[32].Modifiers[0].Object = ModifierChecks[5];
                PersonalTraits[32].Modifiers[0].Abilities[0].Type = AbilityBases[47];
                PersonalTraits[32].Modifiers[0].Abilities[0].Object = Stats[6];
                PersonalTraits[33].Modifiers[0].Object = ModifierChecks[15];
                PersonalTraits[34].Modifiers[0].Object = ModifierChecks[15];
                PersonalTraits[35].Modifiers[0].Abilities[0].Type = AbilityBases[47];
                PersonalTraits[35].Modifiers[0].Abilities[0].Object = Stats[6];
                PersonalTraits[36].Modifiers[0].Abilities[0].Type = AbilityBases[47];
                PersonalTraits[36].Modifiers[0].Abilities[0].Object = Stats[6];
                // Traits 37 to 40 form a two-by-two grid of ability type and creature realm. Trait
                // 37 is AbilityBases[57] with CreatureRealms[2], 38 is [57] with [1], 39 is [58]
                // with [2] and 40 is [58] with [1]. Ability objects can therefore be realms as
                // well as tokens and stats.
                PersonalTraits[37].Modifiers[0].Abilities[0].Type = AbilityBases[57];
                PersonalTraits[37].Modifiers[0].Abilities[0].Object = CreatureRealms[2];
                PersonalTraits[38].Modifiers[0].Abilities[0].Type = AbilityBases[57];
                PersonalTraits[38].Modifiers[0].Abilities[0].Object = CreatureRealms[1];
                PersonalTraits[39].Modifiers[0].Abilities[0].Type = AbilityBases[58];
                PersonalTraits[39].Modifiers[0].Abilities[0].Object = CreatureRealms[2];
                PersonalTraits[40].Modifiers[0].Abilities[0].Type = AbilityBases[58];
                PersonalTraits[40].Modifiers[0].Abilities[0].Object = CreatureRealms[1];
                // Fake traits and inspiration traits set Abilities directly on the trait, without
                // the Modifiers level the other trait kinds use. Both fake traits use
                // AbilityBases[0].
                FakeTraits[0].Abilities[0].Type = AbilityBases[0];
                FakeTraits[1].Abilities[0].Type = AbilityBases[0];
                // The three poison traits each use a different mechanism. Trait 0 has
                // AbilityBases[3] on ConditionTokens[20], the TokenType of Stats[1], and trait 1
                // has AbilityBases[47] on Stats[6]. Trait 2 has only the modifier check
                // ModifierChecks[7].
                PoisonTraits[0].Modifiers[0].Abilities[0].Type = AbilityBases[3];
                PoisonTraits[0].Modifiers[0].Abilities[0].Object = ConditionTokens[20];
                PoisonTraits[1].Modifiers[0].Abilities[0].Type = AbilityBases[47];
                PoisonTraits[1].Modifiers[0].Abilities[0].Object = Stats[6];
                PoisonTraits[2].Modifiers[0].Object = ModifierChecks[7];
                // Negative mood traits mix both forms. Traits 0, 4 and 6 set an ability type
                // (AbilityBases 35, 81 and 25), and 1, 2, 3 and 5 set a modifier check
                // (ModifierChecks 6, 26, 27 and 28). Trait 6 shares AbilityBases[25] with mood
                // traits 3 to 5, and trait 1 shares ModifierChecks[6] with mood traits 0 to 2.
                NegativeMoodTraits[0].Modifiers[0].Abilities[0].Type = AbilityBases[35];
                NegativeMoodTraits[1].Modifiers[0].Object = ModifierChecks[6];
                NegativeMoodTraits[2].Modifiers[0].Object = ModifierChecks[26];
                NegativeMoodTraits[3].Modifiers[0].Object = ModifierChecks[27];
                NegativeMoodTraits[4].Modifiers[0].Abilities[0].Type = AbilityBases[81];
                NegativeMoodTraits[5].Modifiers[0].Object = ModifierChecks[28];
                NegativeMoodTraits[6].Modifiers[0].Abilities[0].Type = AbilityBases[25];
                // Each of the seven inspiration traits gets one ability type: AbilityBases 77, 36,
                // 78, 3, 79, 41 and 80 for indices 0 to 6. Only trait 3 also gets an object,
                // ConditionTokens[24], the same object used by mood traits 24 to 26 and personal
                // trait 29.
                InspirationTraits[0].Abilities[0].Type = AbilityBases[77];
                InspirationTraits[1].Abilities[0].Type = AbilityBases[36];
                InspirationTraits[2].Abilities[0].Type = AbilityBases[78];
                InspirationTraits[3].Abilities[0].Type = AbilityBases[3];
                InspirationTraits[3].Abilities[0].Object = ConditionTokens[24];
                InspirationTraits[4].Abilities[0].Type = AbilityBases[79];
                InspirationTraits[5].Abilities[0].Type = AbilityBases[41];
                InspirationTraits[6].Abilities[0].Type = AbilityBases[80];
                // Stories are assembled by placing line objects of several kinds into numbered
                // StoryLines slots, with the slot index giving the position within the story. Each
                // line is cast to BaseStoryLine so that StoryLines, NPCLines, DialogueLines,
                // ActionLines, StoryChoices and LinesWithAlternative entries can share one
                // sequence. Story 0 draws on the highest indices used here, StoryLines 69 to 71
                // and DialogueLines 213 to 217. It then mostly alternates NPCLines 8 to 12 with
                // dialogue lines, ending on an NPC line in slot 12.
                Stories[0].StoryLines[0] = (BaseStoryLine)StoryLines[69];
                Stories[0].StoryLines[1] = (BaseStoryLine)StoryLines[70];
                Stories[0].StoryLines[2] = (BaseStoryLine)StoryLines[71];
                Stories[0].StoryLines[3] = (BaseStoryLine)NPCLines[8];
                Stories[0].StoryLines[4] = (BaseStoryLine)DialogueLines[213];
                Stories[0].StoryLines[5] = (BaseStoryLine)NPCLines[9];
                Stories[0].StoryLines[6] = (BaseStoryLine)DialogueLines[214];
                Stories[0].StoryLines[7] = (BaseStoryLine)NPCLines[10];
                Stories[0].StoryLines[8] = (BaseStoryLine)DialogueLines[215];
                Stories[0].StoryLines[9] = (BaseStoryLine)NPCLines[11];
                Stories[0].StoryLines[10] = (BaseStoryLine)DialogueLines[216];
                Stories[0].StoryLines[11] = (BaseStoryLine)DialogueLines[217];
                Stories[0].StoryLines[12] = (BaseStoryLine)NPCLines[12];
                // From story 1 onward, StoryLines indices rise story by story: 0 to 1, 2 to 4, 5,
                // 6, 7 to 9, 10, 11, 12, 13, and 14 to 15 for stories 1 to 10. Story 12 takes 34
                // to 38, and stories 13, 16, 17 and 18 resume at 16 to 17, 18 to 21, 22 to 23 and
                // 24. Story 1 wraps three dialogue lines between StoryLines 0 and 1.
                Stories[1].StoryLines[0] = (BaseStoryLine)StoryLines[0];
                Stories[1].StoryLines[1] = (BaseStoryLine)DialogueLines[23];
                Stories[1].StoryLines[2] = (BaseStoryLine)DialogueLines[24];
                Stories[1].StoryLines[3] = (BaseStoryLine)DialogueLines[25];
                Stories[1].StoryLines[4] = (BaseStoryLine)StoryLines[1];
                // Story 2 interleaves NPCLines 0 to 4 with DialogueLines 26 to 29 and inserts
                // StoryLines 3 and 4 in slots 5 and 6. It ends on ActionLines[0] in slot 12.
                Stories[2].StoryLines[0] = (BaseStoryLine)StoryLines[2];
                Stories[2].StoryLines[1] = (BaseStoryLine)NPCLines[0];
                Stories[2].StoryLines[2] = (BaseStoryLine)DialogueLines[26];
                Stories[2].StoryLines[3] = (BaseStoryLine)NPCLines[1];
                Stories[2].StoryLines[4] = (BaseStoryLine)DialogueLines[27];
                Stories[2].StoryLines[5] = (BaseStoryLine)StoryLines[3];
                Stories[2].StoryLines[6] = (BaseStoryLine)StoryLines[4];
                Stories[2].StoryLines[7] = (BaseStoryLine)NPCLines[2];
                Stories[2].StoryLines[8] = (BaseStoryLine)DialogueLines[28];
                Stories[2].StoryLines[9] = (BaseStoryLine)NPCLines[3];
                Stories[2].StoryLines[10] = (BaseStoryLine)DialogueLines[29];
                Stories[2].StoryLines[11] = (BaseStoryLine)NPCLines[4];
                Stories[2].StoryLines[12] = (BaseStoryLine)ActionLines[0];
                Stories[3].StoryLines[0] = (BaseStoryLine)StoryLines[5];
                Stories[3].StoryLines[1] = (BaseStoryLine)DialogueLines[30];
                Stories[3].StoryLines[2] = (BaseStoryLine)DialogueLines[31];
                // Story 4 follows its opening StoryLines[6] with eight consecutive DialogueLines,
                // 32 to 39, and no NPC lines. It then ends on ActionLines[44] in slot 9.
                Stories[4].StoryLines[0] = (BaseStoryLine)StoryLines[6];
                Stories[4].StoryLines[1] = (BaseStoryLine)DialogueLines[32];
                Stories[4].StoryLines[2] = (BaseStoryLine)DialogueLines[33];
                Stories[4].StoryLines[3] = (BaseStoryLine)DialogueLines[34];
                Stories[4].StoryLines[4] = (BaseStoryLine)DialogueLines[35];
                Stories[4].StoryLines[5] = (BaseStoryLine)DialogueLines[36];
                Stories[4].StoryLines[6] = (BaseStoryLine)DialogueLines[37];
                Stories[4].StoryLines[7] = (BaseStoryLine)DialogueLines[38];
                Stories[4].StoryLines[8] = (BaseStoryLine)DialogueLines[39];
                Stories[4].StoryLines[9] = (BaseStoryLine)ActionLines[44];
                // Story 5 ends in slot 10 with StoryChoices[0]. Stories 10, 13 and 16 likewise end
                // with StoryChoices 1, 2 and 3, so each of the four choice objects is placed last
                // in exactly one story.
                Stories[5].StoryLines[0] = (BaseStoryLine)StoryLines[7];
                Stories[5].StoryLines[1] = (BaseStoryLine)NPCLines[5];
                Stories[5].StoryLines[2] = (BaseStoryLine)DialogueLines[40];
                Stories[5].StoryLines[3] = (BaseStoryLine)NPCLines[6];
                Stories[5].StoryLines[4] = (BaseStoryLine)DialogueLines[41];
                Stories[5].StoryLines[5] = (BaseStoryLine)NPCLines[7];
                Stories[5].StoryLines[6] = (BaseStoryLine)DialogueLines[42];
                Stories[5].StoryLines[7] = (BaseStoryLine)DialogueLines[43];
                Stories[5].StoryLines[8] = (BaseStoryLine)StoryLines[8];
                Stories[5].StoryLines[9] = (BaseStoryLine)StoryLines[9];
                Stories[5].StoryLines[10] = (BaseStoryLine)StoryChoices[0];
                // Story 6 alternates NPCLines 18 to 21 with DialogueLines 44 to 46. It ends in
                // slot 8 with LinesWithAlternative[1], the only such line placed in a story here.
                Stories[6].StoryLines[0] = (BaseStoryLine)StoryLines[10];
                Stories[6].StoryLines[1] = (BaseStoryLine)NPCLines[18];
                Stories[6].StoryLines[2] = (BaseStoryLine)DialogueLines[44];
                Stories[6].StoryLines[3] = (BaseStoryLine)NPCLines[19];
                Stories[6].StoryLines[4] = (BaseStoryLine)DialogueLines[45];
                Stories[6].StoryLines[5] = (BaseStoryLine)NPCLines[20];
                Stories[6].StoryLines[6] = (BaseStoryLine)DialogueLines[46];
                Stories[6].StoryLines[7] = (BaseStoryLine)NPCLines[21];
                Stories[6].StoryLines[8] = (BaseStoryLine)LinesWithAlternative[1];
                // Story 7 has just two slots: its opening StoryLines[11] and ActionLines[24].
                Stories[7].StoryLines[0] = (BaseStoryLine)StoryLines[11];
                Stories[7].StoryLines[1] = (BaseStoryLine)ActionLines[24];
                // Stories 8 and 9 each open with one StoryLines entry (12 and 13), alternate NPC
                // and dialogue lines, and end on an action line (ActionLines 25 and 26). Story 8
                // places DialogueLines 50 and 51 back to back in slots 4 and 5.
                Stories[8].StoryLines[0] = (BaseStoryLine)StoryLines[12];
                Stories[8].StoryLines[1] = (BaseStoryLine)NPCLines[13];
                Stories[8].StoryLines[2] = (BaseStoryLine)DialogueLines[49];
                Stories[8].StoryLines[3] = (BaseStoryLine)NPCLines[14];
                Stories[8].StoryLines[4] = (BaseStoryLine)DialogueLines[50];
                Stories[8].StoryLines[5] = (BaseStoryLine)DialogueLines[51];
                Stories[8].StoryLines[6] = (BaseStoryLine)NPCLines[15];
                Stories[8].StoryLines[7] = (BaseStoryLine)ActionLines[25];
                Stories[9].StoryLines[0] = (BaseStoryLine)StoryLines[13];
                Stories[9].StoryLines[1] = (BaseStoryLine)NPCLines[16];
                Stories[9].StoryLines[2] = (BaseStoryLine)DialogueLines[52];
                Stories[9].StoryLines[3] = (BaseStoryLine)NPCLines[17];
                Stories[9].StoryLines[4] = (BaseStoryLine)ActionLines[26];
                // Story 10 is the longest at seventeen slots. It opens with StoryLines 14 and 15,
                // then pairs NPCLines 22 to 28 with DialogueLines 53 to 59, and ends with
                // StoryChoices[1] in slot 16.
                Stories[10].StoryLines[0] = (BaseStoryLine)StoryLines[14];
                Stories[10].StoryLines[1] = (BaseStoryLine)StoryLines[15];
                Stories[10].StoryLines[2] = (BaseStoryLine)NPCLines[22];
                Stories[10].StoryLines[3] = (BaseStoryLine)DialogueLines[53];
                Stories[10].StoryLines[4] = (BaseStoryLine)DialogueLines[54];
                Stories[10].StoryLines[5] = (BaseStoryLine)NPCLines[23];
                Stories[10].StoryLines[6] = (BaseStoryLine)DialogueLines[55];
                Stories[10].StoryLines[7] = (BaseStoryLine)NPCLines[24];
                Stories[10].StoryLines[8] = (BaseStoryLine)DialogueLines[56];
                Stories[10].StoryLines[9] = (BaseStoryLine)NPCLines[25];
                Stories[10].StoryLines[10] = (BaseStoryLine)DialogueLines[57];
                Stories[10].StoryLines[11] = (BaseStoryLine)NPCLines[26];
                Stories[10].StoryLines[12] = (BaseStoryLine)DialogueLines[58];
                Stories[10].StoryLines[13] = (BaseStoryLine)NPCLines[27];
                Stories[10].StoryLines[14] = (BaseStoryLine)DialogueLines[59];
                Stories[10].StoryLines[15] = (BaseStoryLine)NPCLines[28];
                Stories[10].StoryLines[16] = (BaseStoryLine)StoryChoices[1];
                // Stories 11, 14 and 15 contain only two action lines and no StoryLines entry.
                // Stories 11 and 14 both use ActionLines[42] in slot 1 after different first lines
                // (19 and 12), so one action line object can close more than one story. Story 15
                // pairs ActionLines 13 and 43.
                Stories[11].StoryLines[0] = (BaseStoryLine)ActionLines[19];
                Stories[11].StoryLines[1] = (BaseStoryLine)ActionLines[42];
                // Story 12 takes StoryLines 34 to 38, outside the run of its neighbours. It places
                // ActionLines[8] in slot 6 between NPC lines, so action lines here are not limited
                // to the end of a story.
                Stories[12].StoryLines[0] = (BaseStoryLine)StoryLines[34];
                Stories[12].StoryLines[1] = (BaseStoryLine)NPCLines[42];
                Stories[12].StoryLines[2] = (BaseStoryLine)DialogueLines[75];
                Stories[12].StoryLines[3] = (BaseStoryLine)NPCLines[43];
                Stories[12].StoryLines[4] = (BaseStoryLine)DialogueLines[76];
                Stories[12].StoryLines[5] = (BaseStoryLine)NPCLines[44];
                Stories[12].StoryLines[6] = (BaseStoryLine)ActionLines[8];
                Stories[12].StoryLines[7] = (BaseStoryLine)NPCLines[45];
                Stories[12].StoryLines[8] = (BaseStoryLine)DialogueLines[77];
                Stories[12].StoryLines[9] = (BaseStoryLine)StoryLines[35];
                Stories[12].StoryLines[10] = (BaseStoryLine)StoryLines[36];
                Stories[12].StoryLines[11] = (BaseStoryLine)StoryLines[37];
                Stories[12].StoryLines[12] = (BaseStoryLine)StoryLines[38];
                Stories[12].StoryLines[13] = (BaseStoryLine)NPCLines[46];
                Stories[12].StoryLines[14] = (BaseStoryLine)DialogueLines[78];
                Stories[12].StoryLines[15] = (BaseStoryLine)NPCLines[47];
                // Story 13 opens with StoryLines 16 and 17 and follows them directly with a
                // dialogue line, DialogueLines[62], before its first NPC line.
                Stories[13].StoryLines[0] = (BaseStoryLine)StoryLines[16];
                Stories[13].StoryLines[1] = (BaseStoryLine)StoryLines[17];
                Stories[13].StoryLines[2] = (BaseStoryLine)DialogueLines[62];
                Stories[13].StoryLines[3] = (BaseStoryLine)NPCLines[29];
                Stories[13].StoryLines[4] = (BaseStoryLine)DialogueLines[63];
                Stories[13].StoryLines[5] = (BaseStoryLine)NPCLines[30];
                Stories[13].StoryLines[6] = (BaseStoryLine)StoryChoices[2];
                Stories[14].StoryLines[0] = (BaseStoryLine)ActionLines[12];
                Stories[14].StoryLines[1] = (BaseStoryLine)ActionLines[42];
                Stories[15].StoryLines[0] = (BaseStoryLine)ActionLines[13];
                Stories[15].StoryLines[1] = (BaseStoryLine)ActionLines[43];
                // Story 16 runs NPCLines 31 to 33 against DialogueLines 64 to 66, then three
                // StoryLines (19 to 21), one more dialogue line and one more NPC line. It ends
                // with StoryChoices[3] in slot 12.
                Stories[16].StoryLines[0] = (BaseStoryLine)StoryLines[18];
                Stories[16].StoryLines[1] = (BaseStoryLine)NPCLines[31];
                Stories[16].StoryLines[2] = (BaseStoryLine)DialogueLines[64];
                Stories[16].StoryLines[3] = (BaseStoryLine)NPCLines[32];
                Stories[16].StoryLines[4] = (BaseStoryLine)DialogueLines[65];
                Stories[16].StoryLines[5] = (BaseStoryLine)NPCLines[33];
                Stories[16].StoryLines[6] = (BaseStoryLine)DialogueLines[66];
                Stories[16].StoryLines[7] = (BaseStoryLine)StoryLines[19];
                Stories[16].StoryLines[8] = (BaseStoryLine)StoryLines[20];
                Stories[16].StoryLines[9] = (BaseStoryLine)StoryLines[21];
                Stories[16].StoryLines[10] = (BaseStoryLine)DialogueLines[67];
                Stories[16].StoryLines[11] = (BaseStoryLine)NPCLines[34];
                Stories[16].StoryLines[12] = (BaseStoryLine)StoryChoices[3];
                // Story 17 is StoryLines 22 and 23 followed by ActionLines[7]. Story 18 opens with
                // StoryLines[24] and alternates NPCLines 35 and 36 with DialogueLines 70 and 71;
                // the last slot set for it here is 4.
                Stories[17].StoryLines[0] = (BaseStoryLine)StoryLines[22];
                Stories[17].StoryLines[1] = (BaseStoryLine)StoryLines[23];
                Stories[17].StoryLines[2] = (BaseStoryLine)ActionLines[7];
                Stories[18].StoryLines[0] = (BaseStoryLine)StoryLines[24];
                Stories[18].StoryLines[1] = (BaseStoryLine)NPCLines[35];
                Stories[18].StoryLines[2] = (BaseStoryLine)DialogueLines[70];
                Stories[18].StoryLines[3] = (BaseStoryLine)NPCLines[36];
                Stories[18].StoryLines[4] = (BaseStoryLine)DialogueLines[71];
            }
            catch (System.Exception Ex)
            {
                // The message and stack trace are joined into one string, with the label " Source
                // = " between them, and passed to Error.AddError. The method then returns
                // normally, so a caller sees no exception and learns of the failure only through
                // that Error.AddError call.
                Error.AddError(Ex.Message + " Source = " + Ex.StackTrace, "");
            }
        }
    }
}
