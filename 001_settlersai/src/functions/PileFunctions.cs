/*
 * Answers questions about item piles on the map by scanning the game's pile array through a raw
 * pointer, and removes items from piles through the game API. Scans walk pile indices from 0
 * through GetMaxPileIndex inclusive and read each pile with GetPile. Area filters combine the
 * owner of the tile under a pile, an allowed item-type set and a point-in-polygon test that can be
 * inverted. HasPilesInArea without an area reads per-player good totals instead of piles.
 * HasPilesInArea and RemovePilesInArea sum item counts, getPilesInArea counts piles, and all three
 * stop once the wanted amount is reached.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.functions
{
    public class PileFunctions
    {
        private readonly unsafe GameDataApi* gameData;
        private string className = "PileFunctions";

        public unsafe PileFunctions(GameDataApi* gameData)
        {
            this.gameData = gameData;
        }

        /// <summary>
        /// Sums itemCount over piles of the given type whose coordinate matches any entry in
        /// coords, logging each match. A coordinate listed twice counts the same pile twice.
        /// </summary>
        public int GetItemCount(List<Coord> coords, ItemType itemType)
        {
            var itemCount = 0;

            for (var i = 0; i <= GetMaxPileIndex(); i++)
            {
                foreach (var coord in coords)
                {
                    if (GetPile(i).coord.Equals(coord) && GetPile(i).itemType == (byte) itemType)
                    {
                        GameData.Instance.logger.Log(-1, className, "GetItemCount: itemType:" + GetPile(i).itemType + " itemType: " + ((byte) itemType).ToString());
                        itemCount += GetPile(i).itemCount;
                    }
                }
            }

            return itemCount;
        }

        /// <summary>
        /// True as soon as any listed coordinate holds a pile whose itemCount is exactly 8; counts
        /// of 7 or 9 do not match. An empty coords list gives false.
        /// </summary>
        public bool IsPileOn(List<Coord> coords)
        {
            for (int i = 0; i <= GetMaxPileIndex(); i++)
            {
                foreach (var coord in coords)
                    if (GetPile(i).coord.Equals(coord) && GetPile(i).itemCount == 8)
                    {
                        return true;
                    }
            }

            return false;
        }

        public unsafe int GetMaxPileIndex()
        {
            return gameData->maxPileIndex;
        }

        public unsafe Pile GetPile(int pileIndex)
        {
            return gameData->piles[pileIndex];
        }

        /// <summary>
        /// With no area, compares the summed good counts of one player (or of all players for
        /// anyPlayer) to wantedAmount. With an area, adds up item counts of matching piles and
        /// returns true once the running sum reaches wantedAmount. Example: wanted 10, matching
        /// piles of 4 and 8 give 4, then 12, so true. Logs the shortfall when false.
        /// </summary>
        public bool HasPilesInArea(string player, ItemType[] itemEnums, int wantedAmount, Polygon area, bool areaNegated)
        {
            PlayerNumber playerNumber = new PlayerNumber(player);
            int countedPiles = 0;
           if(area == null)
            {
               if(playerNumber.anyPlayer)
               {
                for(var i = 0; i < ScriptService.playerCountInGame; i++){
                    var p = GameData.Instance.playerFunctions.GetPlayer(i);

                    foreach(var itemEnum in itemEnums)
                    {
                       countedPiles += p.GetGoodCounts(itemEnum);
                    }
                   }
                   // Checked once after all players are summed. A wantedAmount of 0 or less
                   // returns true here immediately.
                   if(countedPiles >= wantedAmount){
                       return true;
                   }
               }else{                     
                   var p = GameData.Instance.playerFunctions.GetPlayer(playerNumber.playerIndex);

                    foreach(var itemEnum in itemEnums)
                    {
                       countedPiles += p.GetGoodCounts(itemEnum);
                    }
                   
                   if(countedPiles >= wantedAmount){
                       return true;
                   }
               }                     
            }else
            {
               for (var i = 0; i <= GetMaxPileIndex(); i++)
                {
                    var pile = GetPile(i);
                    // Ownership is taken from the map tile the pile lies on, not from the pile
                    // itself.
                    var playerIndex = GetOwningPlayerIndexOfCoord(pile.coord);
                    // Converts the stored byte to ItemType by parsing its decimal string.
                    // Enum.Parse accepts a numeric string even when no named member has that
                    // value.
                    var itemType = (ItemType) System.Enum.Parse(typeof(ItemType), pile.itemType.ToString());
                   
                   if(playerNumber.anyPlayer || playerIndex == playerNumber.playerIndex)
                   {                
                     // A null list, or one containing ItemType.Any, accepts every item type.
                     if(itemEnums == null || itemEnums.Contains(ItemType.Any) || itemEnums.Contains(itemType))
                     {
                     bool pointInPolygon = Utilities.IsPointInPolygon(pile.coord, area == null?null:area.points);                     
                      if (areaNegated)
                      {
                        pointInPolygon = !pointInPolygon;
                      }
                      if (pointInPolygon)
                      {
                        countedPiles +=  pile.itemCount;
                        // Checked only after a matching pile is added, so on this path even a
                        // wantedAmount of 0 needs one matching pile before returning true.
                        if (countedPiles >= wantedAmount)
                        {
                            return true;
                        }
                      }
                     }
                   }
                }    
            }

            GameData.Instance.logger.Log(-1, ScriptService.className, "countedPiles:" + countedPiles + " but wanted:" + wantedAmount);

            return false;
        }

        /// <summary>
        /// Unlike HasPilesInArea, counts piles rather than items and returns their indices. It
        /// stops after wantedAmount piles, or returns all matches if fewer exist.
        /// </summary>
        public List<int> getPilesInArea(PlayerNumber pN, ItemType[] itemEnums, int wantedAmount, Polygon area, bool areaNegated)
        {
            List<int> pilesInArea = new List<int>();
            int countedPiles = 0;

            for (var i = 0; i <= GetMaxPileIndex(); i++)
            {
                var pile = GetPile(i);
                var playerIndex = GetOwningPlayerIndexOfCoord(pile.coord);
                var itemType = (ItemType)System.Enum.Parse(typeof(ItemType), pile.itemType.ToString());

                if (pN.anyPlayer || playerIndex == pN.playerIndex)
                {
                    if (itemEnums == null || itemEnums.Contains(ItemType.Any) || itemEnums.Contains(itemType))
                    {                        
                        // A null area counts as containing every pile. Combined with areaNegated,
                        // a null area therefore matches nothing.
                        bool pointInPolygon = area == null ||  Utilities.IsPointInPolygon(pile.coord, area.points);
                        if (areaNegated)
                        {
                            pointInPolygon = !pointInPolygon;
                        }
                        if (pointInPolygon)
                        {
                                 countedPiles ++;
                                pilesInArea.Add(i);
                            if (countedPiles >= wantedAmount)
                            {
                                return pilesInArea;
                            }
                        }
                    }
                }
            }
            return pilesInArea;
        }


        /// <summary>
        /// Removes up to wantedAmount items of one type (Any matches all types) from matching piles
        /// in index order. Returns how many it removed, which is less than wantedAmount when the
        /// matching piles hold too little.
        /// </summary>
        public int RemovePilesInArea(PlayerNumber pN, ItemType itemType, int wantedAmount, Polygon area, bool areaNegated)
        {
            int countedPiles = 0;

            for (var i = 0; i <= GetMaxPileIndex(); i++)
            {
                var pile = GetPile(i);
                var playerIndex = GetOwningPlayerIndexOfCoord(pile.coord);
                var pileItemType = (ItemType)System.Enum.Parse(typeof(ItemType), pile.itemType.ToString());

                if (pN.anyPlayer || playerIndex == pN.playerIndex)
                {
                    if (itemType == ItemType.Any || pileItemType == itemType)
                    {
                        bool pointInPolygon = area == null || Utilities.IsPointInPolygon(pile.coord, area.points);
                        if (areaNegated)
                        {
                            pointInPolygon = !pointInPolygon;
                        }
                        if (pointInPolygon)
                        {
                            // When this pile would overshoot, only the remainder is taken.
                            // Example: wanted 10, piles of 6 then 8: the first pile is removed
                            // whole (counted 6); for the second, 6+8-10 = 4 is the excess, so 8-4
                            // = 4 items are removed and counted becomes 10.
                            if (countedPiles + pile.itemCount > wantedAmount)
                            {
                                var overCount = countedPiles + pile.itemCount - wantedAmount;
                                var forRemove = (uint)(pile.itemCount - overCount);

                                // Set directly to wantedAmount because exactly the remainder was
                                // removed. The check below then returns.
                                countedPiles = wantedAmount;
                                GameData.Instance.gameApi.RemoveItems(pile.itemType, forRemove, pile.coord.x, pile.coord.y, 10, -2);
                            }
                            else
                            {
                                countedPiles += pile.itemCount;
                                GameData.Instance.gameApi.RemoveItems(pile.itemType, pile.itemCount, pile.coord.x, pile.coord.y, 10, -2);
                            }

                            if (countedPiles >= wantedAmount)
                            {
                                return countedPiles;
                            }
                        }
                    }
                }
            }
            return countedPiles;
        }

        /// <summary>
        /// Owner index of the map tile at the coordinate, as stored in the map view.
        /// </summary>
        private static int GetOwningPlayerIndexOfCoord(Coord cord)
        {
            return GameData.Instance.mapView.GetTile(cord.x, cord.y).owningPlayerIndex;
        }
        
    }
}
