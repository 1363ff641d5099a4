/*
 * Collects the Unity layer numbers the game gives to cameras and objects, plus two ready-made
 * culling masks, and exposes them to Lua through the XLua attribute. The ints are layer indices
 * from 0 to 31, not masks. RenderTexLayerMask is -1, which has every bit set and so covers all
 * layers. HideAll is 0 and selects none.
 */
using XLua;
using UnityEngine;


namespace Game.Camera
{
    [LuaCallCSharp]
    public static class CA_CameraLayer
    {
        /// <summary>
        /// To use one of these in a camera culling mask, shift it first: Effect 7 becomes 1
        /// &lt;&lt; 7 = 128.
        /// </summary>
        public static readonly int Default = 0;
        public static readonly int TransparentFX = 1;
        public static readonly int IgnoreRaycast = 2;
        public static readonly int UI = 5;
        public static readonly int Layer6 = 6;
        public static readonly int Layer8 = 8;
        public static readonly int Layer11 = 11;
        public static readonly int Layer14 = 14;
        public static readonly int Wing = 4;            // 时装翅膀
        public static readonly int MyCharacter = 10;    // 主角身体 对应shader 的需要透视的
        public static readonly int Effect = 7;          // 技能特效，包含定位特效
        public static readonly int EnemyCharacter = 9;  // 玩家 boss 蜥蜴
        public static readonly int Mount = 15;          // 坐骑
        public static readonly int Pet = 16;            // 宠物
        public static readonly int Skin = 17;           // 皮肤
        public static readonly int Weapon = 18;         // 武器
        public static readonly int Face = 19;           // 底层换脸  不对应 sader
        public static readonly int UIEffect = 20;       // UI特效和模型
        public static readonly int CharatcerBind = 21;  // 绑定点专有层级
        public static readonly int FormationFollow = 22;  // 阵法pass特效跟随专有层级
        public static readonly int BossHeadIcon = 23;  // BOss头像
        /// <summary>
        /// IgnoreAll uses 31, the highest index a layer can have.
        /// </summary>
        public static readonly int IgnoreAll = 31;      // 所有相机都不曝光的层


        // 渲染到RenderTex的层
        public static readonly LayerMask RenderTexLayerMask = -1;

        // 什么都不曝光
        public static readonly LayerMask HideAll = 0;

    }
}
