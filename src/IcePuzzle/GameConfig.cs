using UnityEngine;

namespace IcePuzzle
{
    /// <summary>
    /// 游戏用到的预设
    /// </summary>
    public class GameConfig
    {
        //地图资源路径
        public const string STAGE_PRE_PATH = "Prefabs/Stages/";

        //角色资源路径
        public const string PLAYER_PRE_PATH = "Prefabs/Player/";

        //地图单元路径
        public const string CUBE_PRE_PATH = "Prefabs/Cubes/Season";

        //游戏相关资源路径
        public const string PlayerPrefsBGM = "IcePuzzleAudioBGM";
        /// <summary>
        /// Resource path prefix for the stage data asset; it carries no file extension, matching
        /// how Unity's Resources-style loading names assets.
        /// </summary>
        public const string StageDataPath = "Data/Stage/StageData";
        /// <summary>
        /// 通用图片资源路径
        /// </summary>
        public const string CommonImagePath = "Images/UI/Common/";
        /// <summary>
        /// 背景界面
        /// </summary>
        public const string SelectionBgPath = "Images/UI/BackGround/bg_ui_bg_";
        /// <summary>
        /// 游戏背景
        /// </summary>
        public const string GameBgPath = "Images/UI/BackGround/bg_stage_bg_";
        /// <summary>
        /// 游戏备用背景
        /// </summary>
        public const string GameSecBgPath = "Images/UI/BackGround/bg_ui_game_sec_bg_";
        /// <summary>
        /// 游戏按钮背景
        /// </summary>
        public const string GameLittleBgPath = "Images/UI/BackGround/bg_ui_game_little_bg_";
        /// <summary>
        /// 游戏界面砖块图片
        /// </summary>
        public const string GameCubeImagesPath = "Images/Game/Season_";
        /// <summary>
        /// 游戏的音效资源路径
        /// </summary>
        public const string AudioEffectPath = "Audio/Effect/";
        /// <summary>
        /// 角色img资源
        /// </summary>
        public const string PlayerImagePath = "Images/Player/img_player_";
        /// <summary>
        /// 角色头部img资源
        /// </summary>
        public const string PlayerHeadImagePath = "Images/Player/img_player_head_";
        /// <summary>
        /// 角色阴影img资源
        /// </summary>
        public const string PlayerShadowImagePath = "Images/Player/img_player_shadow_";
    }
}
