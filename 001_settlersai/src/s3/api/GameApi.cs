/*
 * Binds the AI to a table of unmanaged function pointers held by the game. GameApiFunctions
 * mirrors that table field by field, and GameApi wraps each entry: it converts arguments to the
 * plain values the game expects, turns byte answers into bool by testing for nonzero, and returns
 * other answers directly or cast to an enum. List calls allocate a managed buffer sized by
 * Capacity, pin it for the duration of the call, and trim the result to the count the game
 * reports. The only state is the table pointer and the map size, both fixed in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace settlers_ai.s3.api
{
    /// <summary>
    /// The game's table of unmanaged function pointers that gameApiPtr points to, one entry per game
    /// function the AI calls, in this order. Enums are passed as their value, bool as byte 0/1 and
    /// text as NUL-terminated UTF-8 bytes. List answers are written into the buffer passed with its
    /// capacity; the function returns how many entries it wrote.
    /// </summary>
    public unsafe struct GameApiFunctions
    {
        /// <summary>
        /// The field order is the binary layout of the game's table, and each pointer is read at
        /// its position. Inserting, removing or reordering a field makes that field and every field
        /// after it call the wrong game function.
        /// </summary>
        public delegate* unmanaged<ushort, ushort, sbyte, byte, byte> createBuilding;
        public delegate* unmanaged<int, byte> crushBuilding;
        /// <summary>
        /// The arguments are x, y, player, building type, maxDistance, skip flag, output buffer and
        /// buffer capacity in spots; the result is the number of spots written.
        /// </summary>
        public delegate* unmanaged<ushort, ushort, sbyte, byte, int, byte, BuildingSpot*, int, int> findBuildingSpotsNear;
        public delegate* unmanaged<ushort, ushort, sbyte, byte, byte, int> computeDiggingEffort;
        /// <summary>
        /// Writes x, y, distance triples, nearest first.
        /// </summary>
        public delegate* unmanaged<ushort, ushort, int, ushort*, int, int> getCoordinatesAround;
        public delegate* unmanaged<uint, ushort, ushort, byte> isTileCapturable;
        public delegate* unmanaged<uint, int, ushort, ushort, ushort, ushort, byte> capturePathway;
        /// <summary>
        /// Takes player, group, the number of ids and a pointer to that many settler ids.
        /// </summary>
        public delegate* unmanaged<uint, int, int, ushort*, void> updateUnitGroup;
        public delegate* unmanaged<int, ushort, ushort, int, byte, void> moveSettler;
        public delegate* unmanaged<int, int, void> convertSettler;
        public delegate* unmanaged<int, byte, void> convertSettlerAnyType;
        public delegate* unmanaged<sbyte, int, int, ushort, ushort, void> addSettlers;
        public delegate* unmanaged<int, int, ushort, ushort, void> castSpell;
        public delegate* unmanaged<int, int, void> makeSoldierUpgrade;
        public delegate* unmanaged<int, int, int, void> changeTowerStaffing;
        public delegate* unmanaged<int, byte, void> changeBuildingStatus;
        public delegate* unmanaged<int, ushort, void> changeBuildingConstructionPriority;
        public delegate* unmanaged<int, ushort, ushort, void> changeWorkCenter;
        public delegate* unmanaged<int, void> resetWorkRadius;
        public delegate* unmanaged<int, byte, void> changeTradeSource;
        public delegate* unmanaged<int, ushort, ushort, void> changeTradeTarget;
        public delegate* unmanaged<int, int, byte, void> changeItemTradeCount;
        public delegate* unmanaged<int, ushort, ushort, void> placePlank;
        public delegate* unmanaged<int, int, int, void> changeItemProductionPercentage;
        public delegate* unmanaged<int, int, int, void> changeItemProductionCount;
        public delegate* unmanaged<int, int, byte, void> updateStorageSettings;
        public delegate* unmanaged<int, byte, int, void> updateGoodDistributionSettings;
        public delegate* unmanaged<int, byte, void> updateAutomaticRecruiting;
        public delegate* unmanaged<int, int, sbyte, void> updateFixedRecruitingCount;
        public delegate* unmanaged<int, int, ushort, ushort, void> addItems;
        public delegate* unmanaged<int, uint, ushort, ushort, int, int, void> removeItems;
        /// <summary>
        /// Receives the player and a pointer to NUL-terminated UTF-8 text.
        /// </summary>
        public delegate* unmanaged<int, byte*, void> addChatMessage;
        public delegate* unmanaged<int> getActiveLanguage;
        public delegate* unmanaged<int, int> nextRandomInt;
    }

    /// <summary>
    /// The AI's bridge to the game: each method forwards plain values to the game's function and
    /// returns its answer. No game logic lives here.
    /// </summary>
    public unsafe class GameApi
    {
        /// <summary>
        /// This is a raw pointer into memory the game holds; the table must stay valid for as long
        /// as this object makes calls.
        /// </summary>
        private readonly GameApiFunctions* functions;
        /// <summary>
        /// Used only to cap list buffer sizes.
        /// </summary>
        private readonly uint mapSize;

        public GameApi(IntPtr gameApiPtr, uint mapSize)
        {
            functions = (GameApiFunctions*)gameApiPtr;
            this.mapSize = mapSize;
        }

        /// <summary>
        /// Room for every tile within maxDistance, but never more than the map holds.
        /// </summary>
        private int Capacity(int maxDistance)
        {
            // This is the side of the square around the centre, e.g. maxDistance 10 gives 21 and
            // so 441 slots; a negative distance gives 1 slot.
            long side = 2L * Math.Max(0, maxDistance) + 1;
            // The square is cut to the map's tile count, e.g. maxDistance 300 on a 400-wide map
            // gives 601 squared = 361201, cut to 160000.
            return (int)Math.Min(side * side, (long)mapSize * mapSize);
        }

        public bool CreateBuilding(ushort x, ushort y, sbyte player, BuildingType buildingType)
        {
            // Any nonzero byte counts as success.
            return functions->createBuilding(x, y, player, (byte)buildingType) != 0;
        }

        public bool CrushBuilding(int building)
        {
            return functions->crushBuilding(building) != 0;
        }

        public IEnumerable<BuildingSpot> FindBuildingSpotsNear(ushort x, ushort y, sbyte player, BuildingType buildingType, int maxDistance, bool skipLandOwnerCheck)
        {
            // The buffer is managed and pinned only for the call, so the game writes straight into
            // it and must not keep the pointer afterwards.
            var spots = new BuildingSpot[Capacity(maxDistance)];
            int count;
            fixed (BuildingSpot* buffer = spots)
            {
                // spots.Length is passed as the limit, so the game knows how many spots fit.
                count = functions->findBuildingSpotsNear(x, y, player, (byte)buildingType, maxDistance, skipLandOwnerCheck ? (byte)1 : (byte)0, buffer, spots.Length);
            }
            // The reported count is clamped before trimming. A negative result then yields an
            // empty array instead of making Array.Resize throw, and an oversized one cannot grow
            // the array with default spots.
            Array.Resize(ref spots, Math.Clamp(count, 0, spots.Length));
            return spots;
        }

        public int ComputeDiggingEffort(ushort x, ushort y, sbyte player, BuildingType buildingType, bool skipLandOwnerCheck)
        {
            return functions->computeDiggingEffort(x, y, player, (byte)buildingType, skipLandOwnerCheck ? (byte)1 : (byte)0);
        }

        public IEnumerable<(ushort x, ushort y, ushort distance)> GetCoordinatesAround(ushort x, ushort y, int maxDistance)
        {
            // Each coordinate takes three ushorts, so the capacity in entries is buffer.Length /
            // 3.
            var buffer = new ushort[3 * Capacity(maxDistance)];
            int count;
            fixed (ushort* b = buffer)
            {
                // Clamped like the spot count, so the loop below never reads past the buffer.
                count = Math.Clamp(functions->getCoordinatesAround(x, y, maxDistance, b, buffer.Length / 3), 0, buffer.Length / 3);
            }
            var coordinates = new (ushort x, ushort y, ushort distance)[count];
            for (int i = 0; i < count; i++)
            {
                // Each triple is unpacked as x, y, distance, keeping the order the game wrote them
                // in.
                coordinates[i] = (buffer[3 * i], buffer[3 * i + 1], buffer[3 * i + 2]);
            }
            return coordinates;
        }

        public IEnumerable<(ushort x, ushort y, ushort distance)> GetCoordinatesAround(Coord center, int maxDistance)
        {
            // Splits the Coord into x and y for the other overload.
            return GetCoordinatesAround(center.x, center.y, maxDistance);
        }

        public bool IsTileCapturable(uint player, ushort x, ushort y)
        {
            return functions->isTileCapturable(player, x, y) != 0;
        }

        public bool CapturePathway(uint player, int group, ushort fromX, ushort fromY, ushort toX, ushort toY)
        {
            return functions->capturePathway(player, group, fromX, fromY, toX, toY) != 0;
        }

        /// <summary>
        /// settlerIds goes to the game as is: the caller keeps it pinned and holding at least count
        /// ids for the duration of the call.
        /// </summary>
        public void UpdateUnitGroup(uint player, int group, int count, ushort* settlerIds)
        {
            functions->updateUnitGroup(player, group, count, settlerIds);
        }

        public void MoveSettler(int settler, ushort x, ushort y, MoveMode mode, bool fromAi)
        {
            functions->moveSettler(settler, x, y, (int)mode, fromAi ? (byte)1 : (byte)0);
        }

        public void ConvertSettler(int settler, int settlerType)
        {
            functions->convertSettler(settler, settlerType);
        }

        public void ConvertSettlerAnyType(int settler, byte settlerType)
        {
            functions->convertSettlerAnyType(settler, settlerType);
        }

        public void AddSettlers(sbyte player, SettlerType settlerType, int count, ushort x, ushort y)
        {
            functions->addSettlers(player, (int)settlerType, count, x, y);
        }

        public void CastSpell(int priest, int spell, ushort x, ushort y)
        {
            functions->castSpell(priest, spell, x, y);
        }

        public void MakeSoldierUpgrade(int player, SoldierType soldierType)
        {
            // SoldierType and the other enums go over as their numeric value, so renumbering an
            // enum member changes what the game receives.
            functions->makeSoldierUpgrade(player, (int)soldierType);
        }

        public void ChangeTowerStaffing(int building, SoldierType soldierType, int amount)
        {
            functions->changeTowerStaffing(building, (int)soldierType, amount);
        }

        public void ChangeBuildingStatus(int building, bool enabled)
        {
            functions->changeBuildingStatus(building, enabled ? (byte)1 : (byte)0);
        }

        public void ChangeBuildingConstructionPriority(int building, ushort priority)
        {
            functions->changeBuildingConstructionPriority(building, priority);
        }

        public void ChangeWorkCenter(int building, ushort x, ushort y)
        {
            functions->changeWorkCenter(building, x, y);
        }

        public void ResetWorkRadius(int building)
        {
            functions->resetWorkRadius(building);
        }

        public void ChangeTradeSource(int building, byte onlyProduction)
        {
            functions->changeTradeSource(building, onlyProduction);
        }

        public void ChangeTradeTarget(int building, ushort x, ushort y)
        {
            functions->changeTradeTarget(building, x, y);
        }

        public void ChangeItemTradeCount(int building, int item, byte amount)
        {
            functions->changeItemTradeCount(building, item, amount);
        }

        public void PlacePlank(int building, ushort x, ushort y)
        {
            functions->placePlank(building, x, y);
        }

        public void ChangeItemProductionPercentage(int ecoSector, int item, int percent)
        {
            functions->changeItemProductionPercentage(ecoSector, item, percent);
        }

        public void ChangeItemProductionCount(int ecoSector, int item, int amount)
        {
            functions->changeItemProductionCount(ecoSector, item, amount);
        }

        public void UpdateStorageSettings(int ecoSector, ItemType item, bool enabled)
        {
            functions->updateStorageSettings(ecoSector, (int)item, enabled ? (byte)1 : (byte)0);
        }

        public void UpdateGoodDistributionSettings(int ecoSector, byte settingId, int value)
        {
            functions->updateGoodDistributionSettings(ecoSector, settingId, value);
        }

        /// <summary>
        /// enabled is already a byte and passes through unchanged, so any value the caller gives
        /// reaches the game as is.
        /// </summary>
        public void UpdateAutomaticRecruiting(int ecoSector, byte enabled)
        {
            functions->updateAutomaticRecruiting(ecoSector, enabled);
        }

        public void UpdateFixedRecruitingCount(int ecoSector, SoldierType soldierType, sbyte amount)
        {
            functions->updateFixedRecruitingCount(ecoSector, (int)soldierType, amount);
        }

        public void AddItems(int item, int amount, ushort x, ushort y)
        {
            functions->addItems(item, amount, x, y);
        }

        public void RemoveItems(int item, uint amount, ushort x, ushort y, int radius, int player)
        {
            functions->removeItems(item, amount, x, y, radius, player);
        }

        public void AddChatMessage(int player, string text)
        {
            // The terminator is appended before encoding, so the game reads the text up to it;
            // text that itself contains a NUL character ends there.
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
            // The bytes are pinned only while the call runs, and the pointer is not valid after
            // the block.
            fixed (byte* b = bytes)
            {
                functions->addChatMessage(player, b);
            }
        }

        public Language GetActiveLanguage()
        {
            // The int is cast without a range check; a value with no Language member stays an
            // unnamed enum value.
            return (Language)functions->getActiveLanguage();
        }

        /// <summary>
        /// The game's shared random generator: a number from 0 to max - 1.
        /// </summary>
        public int NextRandomInt(int max)
        {
            // max is forwarded unchecked, so how the game handles zero or negative values is up to
            // the game.
            return functions->nextRandomInt(max);
        }
    }
}
