/*
 * Computes which grid cells an area selection covers and which of eight directions points from one
 * cell to another, with entry points exposed to Lua through XLua. GetSelectedCell builds the cell
 * list for a selector shape, anchor and facing by stepping with Move and Offset over
 * DirectionOffSet. IsInSelectorRange tests one cell against such an area, rebuilding Rect areas in
 * a local list. The GetSub helpers rotate a Direction value around a cycle of eight.
 * GetSelectedCell clears and refills one static list, so every call overwrites the result returned
 * by the previous call.
 */
using System;
using System.Collections.Generic;
using XLua;

namespace MiniSceneServer.Battle
{
    /// <summary>
    /// Grid coordinate held by value; the constructor zeroes mAngle, which nothing in this file
    /// reads.
    /// </summary>
    [LuaCallCSharp]
    public struct Cell
    {
        public int mX;
        public int mY;
        public int mAngle;

        public Cell(int x, int y)
        {
            this.mX = x;
            this.mY = y;
            this.mAngle = 0;
        }
    }

    [LuaCallCSharp]
    public class SelectorHelper
    {
        public static readonly HashSet<Direction> DicectionOption4 = new HashSet<Direction>();

        /// <summary>
        /// Unit step per direction, with y growing toward Top and x toward Right. Move and Offset
        /// look directions up here, so a Direction without an entry throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<Direction, Tuple<int, int>> DirectionOffSet =
            new Dictionary<Direction, Tuple<int, int>>();

        /// <summary>
        /// Shared result buffer, preallocated for 64 cells; GetSelectedCell returns this same
        /// instance every time.
        /// </summary>
        private static List<Cell> mActionCellList = new List<Cell>(64);


        static SelectorHelper()
        {

            DirectionOffSet[Direction.Top] = new Tuple<int, int>(0, 1);
            DirectionOffSet[Direction.Bottom] = new Tuple<int, int>(0, -1);
            DirectionOffSet[Direction.Left] = new Tuple<int, int>(-1, 0);
            DirectionOffSet[Direction.Right] = new Tuple<int, int>(1, 0);

            DirectionOffSet[Direction.BottomLeft] = new Tuple<int, int>(-1, -1);
            DirectionOffSet[Direction.TopRight] = new Tuple<int, int>(1, 1);
            DirectionOffSet[Direction.TopLeft] = new Tuple<int, int>(-1, 1);
            DirectionOffSet[Direction.BottomRight] = new Tuple<int, int>(1, -1);
        }

        /// <summary>
        /// Wrapper taking enums as ints. The result is the shared list, so a caller must copy it
        /// before the next selection call.
        /// </summary>
        public static List<Cell> CheckSelectorRange(int targetPosX, int targetPosY, int selectorType, int anchorType,
            int width, int height, int direction, bool supportCorner)
        {
            Cell targetutPos = new Cell(targetPosX, targetPosY);
            return GetSelectedCell(targetutPos, (SelectorType)selectorType, (AnchorType)anchorType, height, width,
                (Direction)direction, supportCorner);
        }

        /// <summary>
        /// Runs the same selection and writes each resulting Cell into the given Lua table.
        /// </summary>
        public static void CheckSelectorRange(LuaTable data, int targetPosX, int targetPosY, int selectorType,
            int anchorType, int width, int height, int direction, bool supportCorner)
        {
            Cell targetutPos = new Cell(targetPosX, targetPosY);
            var result = GetSelectedCell(targetutPos, (SelectorType)selectorType, (AnchorType)anchorType, height, width,
                (Direction)direction, supportCorner);
            for (int i = 0; i < result.Count; ++i)
            {
                // Keys run from 1 to Count, as Lua arrays do; entries already in the table at
                // higher keys are left as they were.
                data.Set(i + 1, result[i]);
            }
        }

        /// <summary>
        /// Returns the chosen Direction as its integer value.
        /// </summary>
        public static int GetTargetDirectionIndex(int releasePosX, int releasePosY, int targetPosX, int targetPosY)
        {
            return (int)GetTargetDirection(releasePosX, releasePosY, targetPosX, targetPosY);
        }

        /// <summary>
        /// Picks one of eight directions from release to target; equal positions give Bottom.
        /// </summary>
        public static Direction GetTargetDirection(int releasePosX, int releasePosY, int targetPosX, int targetPosY)
        {
            if (releasePosX == targetPosX && releasePosY == targetPosY)
            {
                return Direction.Bottom;
            }

            int absSubX = Math.Abs(targetPosX - releasePosX);
            int absSubY = Math.Abs(targetPosY - releasePosY);
            // Classifies the offset by slope: state 0 when the horizontal distance is more than
            // twice the vertical, state 2 when the vertical is at least twice the horizontal,
            // otherwise 1, the diagonal band. Ties split unevenly. dx 4, dy 2 fails both tests (4
            // is not above 4, and 2 is below 8), stays 1 and comes out diagonal. dx 1, dy 2 meets
            // 2 >= 2 and becomes state 2. When dx is 0, state 2 always holds.
            int sameLineState = 1; // 1 同列 0中间 2同行

            // 表示不同列
            if (absSubX > 2 * absSubY)
            {
                sameLineState = 0;
            }
            else if (absSubY >= 2 * absSubX)
            {
                sameLineState = 2;
            }

            // 右边方向
            if (targetPosX >= releasePosX)
            {
                // 同列
                if (sameLineState == 1)
                {
                    //不同行，右下方
                    if (targetPosY < releasePosY)
                    {
                        // dy is never 0 in the diagonal band, so the else branch means the target
                        // is strictly above. For example, (0,0) to (2,-2) gives BottomRight.
                        return Direction.BottomRight;
                    }
                    //同行上方
                    else
                    {
                        return Direction.TopRight;
                    }
                }
                // 同行中间
                else
                {
                    //右方向
                    if (targetPosY >= releasePosY)
                    {
                        // State 0 ignores the sign of dy and gives Right, while state 2 follows
                        // it. From (0,0), (1,3) gives Top and (0,-3) gives Bottom, since an equal
                        // x takes this right-hand branch.
                        return sameLineState == 0 ? Direction.Right : Direction.Top;
                    }
                    // 下方向
                    else
                    {
                        return sameLineState == 0 ? Direction.Right : Direction.Bottom;
                    }
                }
            }
            // 目标在左方向
            else
            {
                // 同列
                if (sameLineState == 1)
                {
                    //不同行，左下方
                    if (targetPosY < releasePosY)
                    {
                        // Mirror of the right-hand branch, reached only when the target's x is
                        // strictly smaller.
                        return Direction.BottomLeft;
                    }
                    //同行上方
                    else
                    {
                        return Direction.TopLeft;
                    }
                }
                // 同行中间
                else
                {
                    //左方向
                    if (targetPosY >= releasePosY)
                    {
                        return sameLineState == 0 ? Direction.Left : Direction.Top;
                    }
                    // 下方向
                    else
                    {
                        return sameLineState == 0 ? Direction.Left : Direction.Bottom;
                    }
                }
            }
        }

        /// <summary>
        /// Overload taking the origin as two ints.
        /// </summary>
        public static bool IsInSelectorRange(int posX, int posY, int targetPosX, int targetPosY, SelectorType selectorType, AnchorType anchorType, int height, int width,
            Direction direction, bool supportCorner)
        {
            Cell targetutPos = new Cell(targetPosX, targetPosY);
            return IsInSelectorRange(posX, posY, targetutPos, selectorType, anchorType, height, width,
                direction, supportCorner);
        }

        // 以进来的点为原点, 判断点x,y是否在指定方向的正4方形内, 利用了四边形的中心对称性
        public static bool IsInSelectorRange(int x, int y, Cell fromPos, SelectorType selectorType, AnchorType anchorType, int height, int width,
            Direction direction, bool supportCorner)
        {
            // Here width and height are half-extents around fromPos, so width 2 and height 3
            // accept a 5 x 7 box. Circle uses the same box test.
            if (selectorType == SelectorType.Quad || selectorType == SelectorType.Circle)
            {
                // GetSelectedCell sizes Quad and Circle from height alone and trims the Circle by
                // distance. This test instead uses both half-extents and no distance check.
                if (Math.Abs(x - fromPos.mX) <= width && Math.Abs(y - fromPos.mY) <= height)
                {
                    return true;
                }
                return false;
            }
            else if (selectorType == SelectorType.Rect)
            {
                // width = 9, height = 9 , from一直是底部中间
                //  .....D
                // C......
                // .......
                // .......
                // .A.....
                // ........
                // ..S.....
                // ........
                // ........
                // 计算左下角

                //声明一个列表，存储矩形范围内所有的格子
                List<Cell> selectCellList = new List<Cell>();


                // 中心点
                if (anchorType == AnchorType.Center)
                {
                    // Rect areas are built exactly as in GetSelectedCell's Rect branch, but into a
                    // new local list so the shared list is untouched, and then searched linearly.
                    // fromPos is a value-type parameter, so these moves shift only the local copy.
                    Move(ref fromPos, direction, height / 2); // 沿着朝向方向往前走1/2, 到达中间点
                    Move(ref fromPos, GetSubLeft(direction), width / 2); // 沿着左反方向往前走width/2
                }

                else if (anchorType == AnchorType.Top)
                {
                    Move(ref fromPos, GetSubLeft(direction), width / 2); // 沿着左反方向往前走width/2
                    
                }


                else if (anchorType == AnchorType.Bottom)
                {
                    Move(ref fromPos, direction, height - 1); // 沿着朝向方向往前走height - 1
                    Move(ref fromPos, GetSubLeft(direction), width / 2); // 沿着左反方向往前走width/2
                }



                // 填充选格
                Direction lineDi = GetSubRight(GetSubLeft(direction));
                Direction horDi = GetSubRight(direction);
                for (int i = 0; i < width; ++i)
                {
                    // 每列
                    for (int j = 0; j < height; ++j)
                    {
                        // 每行
                        Cell pos = Offset(ref fromPos, horDi, j);
                        selectCellList.Add(pos);

                        //判断是否支持角格
                        if ((int)direction % 2 == 0 && i != width - 1 && j < height - 1)
                        {
                            pos = Offset(ref pos, GetSubBottom(horDi), 1);
                            selectCellList.Add(pos);
                        }

                    }
                    Move(ref fromPos, lineDi, 1);
                }

                if (width == 1 && supportCorner && (int)direction % 2 == 0)
                {
                    Cell bottomCell = new Cell(selectCellList[0].mX, selectCellList[0].mY);
                    for (int i = 0; i < height; ++i)
                    {
                        if ((i + 1) % 4 == 0)
                        {
                            Cell leftBottomCell = Offset(ref bottomCell, Direction.Left, 1);
                            selectCellList.Add(leftBottomCell);
                            Cell rightBottomCell = Offset(ref bottomCell, Direction.Right, 1);
                            selectCellList.Add(rightBottomCell);
                        }
                        else if ((i + 1) % 2 == 0)
                        {
                            Cell topBottomCell = Offset(ref bottomCell, Direction.Top, 1);
                            selectCellList.Add(topBottomCell);
                            Cell btmBottomCell = Offset(ref bottomCell, Direction.Bottom, 1);
                            selectCellList.Add(btmBottomCell);
                        }
                        Move(ref bottomCell, horDi, 1);
                    }
                }

                // 循环查找x,y是否在这个范围内
                for (int i = 0; i < selectCellList.Count; ++i)
                {
                    // Compares mX and mY only; mAngle plays no part.
                    if (selectCellList[i].mX == x && selectCellList[i].mY == y)
                    {
                        return true;
                    }
                }
                return false;
            }
            // Any other selector type contains no cell.
            return false;

        }

        // 获取Quad型选中的cell
        public static List<Cell> GetSelectedCell(Cell releasePos, SelectorType selectorType, AnchorType anchorType, int height, int width,
     Direction direction, bool supportCorner)
        {
            // Clearing discards the previous caller's result, because the same list object is
            // returned.
            mActionCellList.Clear();

            if (selectorType == SelectorType.Quad || selectorType == SelectorType.Circle)
            {
                // 计算左下角
                int halfHeight = height / 2;

                // Quad and Circle ignore width and anchorType; the square is height cells on a
                // side.
                int fromX = releasePos.mX;
                int fromY = releasePos.mY;

                // Moves the origin to the top-left corner; the loops then walk x rightward and y
                // downward height steps each. Height 5 gives half 2, x from cx-2 to cx+2 and y
                // from cy+2 to cy-2, a centred 5 x 5. Height 4 also starts at cx-2, cy+2 but ends
                // at cx+1, cy-1, so even sizes sit one cell off centre toward the top-left.
                Move(ref releasePos, Direction.Top, halfHeight);
                Move(ref releasePos, Direction.Left, halfHeight);

                // 填充选格
                for (int i = releasePos.mX; i < releasePos.mX + height; ++i)
                {
                    // 每列
                    for (int j = releasePos.mY; j > releasePos.mY - height; --j)
                    {
                        // 每行
                        if (selectorType == SelectorType.Circle)
                        {
                            // Keeps cells whose squared distance from the original centre is at
                            // most (half + 1) squared. Height 5 gives a limit of 9, and the corner
                            // offset (2,2) scores 8, so all 25 cells stay. Height 7 gives a limit
                            // of 16, so a corner like (3,3) at 18 drops while (3,2) at 13 stays.
                            if ((fromX - i) * (fromX - i) + (fromY - j) * (fromY - j) <= (halfHeight + 1) *(halfHeight + 1))
                            {
                                mActionCellList.Add(new Cell(i, j));
                            }
                        }
                        else
                        {
                            mActionCellList.Add(new Cell(i, j));
                        }
                        
                    }

                }

            }
            else if (selectorType == SelectorType.Rect)
            {
                // width = 9, height = 9 , from一直是底部中间
                //  .....D
                // C......
                // .......
                // .......
                // .A.....
                // ........
                // ..S.....
                // ........
                // ........
                // 计算左下角

                // 中心点
                if (anchorType == AnchorType.Center)
                {
                    // Any anchor other than these three leaves the origin at releasePos. Integer
                    // halves round down, so width 4 and width 5 both shift 2.
                    Move(ref releasePos, direction, height / 2); // 沿着朝向方向往前走1/2, 到达中间点
                    Move(ref releasePos, GetSubLeft(direction), width / 2); // 沿着左反方向往前走width/2

                }
                else if (anchorType == AnchorType.Top)
                {
                    Move(ref releasePos, GetSubLeft(direction), width / 2); // 沿着左反方向往前走width/2
                }
                else if (anchorType == AnchorType.Bottom)
                {
                    Move(ref releasePos, direction, height - 1); // 沿着朝向方向往前走height - 1
                    Move(ref releasePos, GetSubLeft(direction), width / 2); // 沿着左反方向往前走width/2
                }

                // 填充选格
                Direction lineDi = GetSubRight(GetSubLeft(direction));
                // For Direction values 1 to 8, horDi is direction rotated four places and lineDi
                // six places around the cycle; value 1 gives horDi 5 and lineDi 7. Each column
                // lays height cells from the origin along horDi, then the origin steps once along
                // lineDi for the next column.
                Direction horDi = GetSubRight(direction);
                for (int i = 0; i < width; ++i)
                {
                    // 每列
                    for (int j = 0; j < height; ++j)
                    {
                        // 每行
                        Cell pos = Offset(ref releasePos, horDi, j);
                        mActionCellList.Add(pos);

                        //判断是否支持角格
                        if ((int)direction % 2 == 0 && i != width - 1 && j < height - 1)
                        {
                            // For an even direction value, every cell outside the last column and
                            // last row gets one more cell a step along GetSubBottom(horDi). Width
                            // 3 and height 4 give 12 cells for an odd value and 12 + 2 * 3 = 18
                            // for an even one. Nothing removes duplicates.
                            pos = Offset(ref pos, GetSubBottom(horDi), 1);
                            mActionCellList.Add(pos);
                        }

                    }
                    Move(ref releasePos, lineDi, 1);
                }

                // With width 1 the extra cells above never occur, since i always equals width - 1,
                // so this branch adds side cells instead. It starts from the first listed cell,
                // which is the shifted origin, and needs height of at least 1.
                if (width == 1 && supportCorner && (int)direction % 2 == 0)
                {
                    Cell bottomCell = new Cell(mActionCellList[0].mX, mActionCellList[0].mY);
                    for (int i = 0; i < height; ++i)
                    {
                        // Walking height steps along horDi, indexes 3, 7, 11 and so on add left
                        // and right neighbours, and indexes 1, 5, 9 add top and bottom ones, using
                        // fixed screen directions. Height 8 adds eight cells, at indexes 1, 3, 5
                        // and 7.
                        if ((i + 1) % 4 == 0)
                        {
                            Cell leftBottomCell = Offset(ref bottomCell, Direction.Left, 1);
                            mActionCellList.Add(leftBottomCell);
                            Cell rightBottomCell = Offset(ref bottomCell, Direction.Right, 1);
                            mActionCellList.Add(rightBottomCell);
                        }
                        else if ((i + 1) % 2 == 0)
                        {
                            Cell topBottomCell = Offset(ref bottomCell, Direction.Top, 1);
                            mActionCellList.Add(topBottomCell);
                            Cell btmBottomCell = Offset(ref bottomCell, Direction.Bottom, 1);
                            mActionCellList.Add(btmBottomCell);
                        }
                        Move(ref bottomCell, horDi, 1);
                    }
                }
            }
            // Callers get the shared list itself.
            return mActionCellList;
        }

        /// <summary>
        /// Shifts the cell in place by step units; mAngle is kept.
        /// </summary>
        private static void Move(ref Cell cell, Direction direction, int step)
        {
            Tuple<int, int> offest = DirectionOffSet[direction];
            cell.mX += offest.Item1 * step;
            cell.mY += offest.Item2 * step;
        }


        /// <summary>
        /// Returns a shifted copy and leaves the source unchanged; ref only avoids copying the
        /// argument, and the new cell's mAngle is 0.
        /// </summary>
        private static  Cell Offset(ref Cell cell, Direction direction, int step)
        {
            Tuple<int, int> offest = DirectionOffSet[direction];
            Cell newCell = new Cell(cell.mX, cell.mY);
            newCell.mX += offest.Item1 * step;
            newCell.mY += offest.Item2 * step;
            return newCell;
        }

        /// <summary>
        /// 获取右边的方向
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static Direction GetSubRight(Direction direction)
        {
            // The three rotations advance a value 4, 2 or 1 places around 1 to 8, wrapping past 8.
            // Value 6 gives ((6 + 3) % 8) + 1 = 2 here, ((6 + 1) % 8) + 1 = 8 in GetSubLeft and (6
            // % 8) + 1 = 7 in GetSubBottom. Any non-negative value lands in 1 to 8.
            return (Direction)(((((int)direction + 3) % 8) + 1));
        }

        /// <summary>
        /// 获取左边的方向
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static Direction GetSubLeft(Direction direction)
        {
            return (Direction)(((((int)direction + 1) % 8) + 1));
        }

        private static Direction GetSubBottom(Direction direction)
        {
            return (Direction)(((int)direction % 8) + 1);
        }


        public static void ReleaseData()
        {
        }

    }
}
