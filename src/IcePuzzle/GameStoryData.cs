/*
 * Builds the game's in-memory story script: an ordered list of story entries, each tying a stage
 * pair and a trigger timing to an ordered list of dialog IDs, plus a dictionary mapping those IDs
 * to dialog lines. The constructor fills both collections once, stories first, then dialogs.
 * StoryMgr keeps one instance. It scans Stories for the first entry whose m_StageId,
 * m_SmallStageId and m_Timing match a request, then resolves each ID in that entry's m_Dialogs
 * through Dialogs. All 66 dialog keys below belong to exactly one story list, and every ID a story
 * lists has a key, so no line is dropped during that lookup.
 */
using System.Collections.Generic;

namespace IcePuzzle
{
    /// <summary>
    /// Plain data holder with no lookup logic of its own. The two properties hand out the live
    /// collections, so callers read the very objects this instance filled.
    /// </summary>
    public class GameStoryData
    {
        /// <summary>
        /// Ordered story entries. StoryMgr stops at the first entry that matches, so if two entries
        /// share a stage pair and timing, the later one never plays. Apart from that, list order
        /// has no effect.
        /// </summary>
        public List<ConfigStoryData> Stories
        {
            get { return m_Stories; }
            set { m_Stories = value; }
        }

        /// <summary>
        /// Dialog lines keyed by dialog ID. Each key is kept equal to the first argument of its
        /// ConfigDialogData, and the integers in every story's list are keys into this dictionary.
        /// </summary>
        public Dictionary<int, ConfigDialogData> Dialogs
        {
            get { return m_Dialogs; }
            set { m_Dialogs = value; }
        }

        /// <summary>
        /// Both backing fields are created at declaration. The Init methods run from the
        /// constructor and can call Clear and then fill the collections through the properties
        /// without a null check.
        /// </summary>
        private List<ConfigStoryData> m_Stories = new List<ConfigStoryData>();
        private Dictionary<int, ConfigDialogData> m_Dialogs = new Dictionary<int, ConfigDialogData>();

        /// <summary>
        /// Nothing here checks story IDs against Dialogs. A story that lists an unknown ID would
        /// not fail at construction; StoryMgr.MakeDialog would later skip that line.
        /// </summary>
        public GameStoryData()
        {
            //初始化剧情数据
            InitStoryData();
            //初始化对话数据
            InitDialogData();
        }

        /**
         * 初始化剧情数据
         */
        private void InitStoryData()
        {
            // Clear makes a second run rebuild from empty instead of appending copies that the
            // first-match lookup could never reach. Sixteen entries follow. The four whose third
            // argument is 30 use AfterStageComplete, and every other entry uses BeforeGamePlay.
            // Dialog IDs come in blocks (1-7, 11-12, 21-22, 25-27, ...) with unused numbers
            // between them, so a line can be added to a story without renumbering its neighbours.
            Stories.Clear();

            //1-1 初见
            Stories.Add(new ConfigStoryData(1, 1, 1, eTriTiming.BeforeGamePlay,
                new List<int> {1, 2, 3, 4, 5, 6, 7}));
            //1-5 时间会流逝
            Stories.Add(new ConfigStoryData(2, 1, 5, eTriTiming.BeforeGamePlay, new List<int> {11, 12}));
            //1-9	奇怪的地砖
            Stories.Add(new ConfigStoryData(3, 1, 9, eTriTiming.BeforeGamePlay, new List<int> {21, 22}));
            //1-24	空气的跃动
            Stories.Add(new ConfigStoryData(4, 1, 24, eTriTiming.BeforeGamePlay, new List<int> {25, 26, 27}));
            //1-30	解释一下
            Stories.Add(new ConfigStoryData(5, 1, 30, eTriTiming.AfterStageComplete,
                new List<int> {31, 32, 33, 34, 35, 36, 37, 38}));
            //2-1	冰层的裂缝
            Stories.Add(new ConfigStoryData(6, 2, 1, eTriTiming.BeforeGamePlay, new List<int> {41}));
            //2-6	舒心的瞬间
            Stories.Add(new ConfigStoryData(7, 2, 6, eTriTiming.BeforeGamePlay, new List<int> {51, 52, 53, 54}));
            //2-16	神奇的门
            Stories.Add(new ConfigStoryData(8, 2, 16, eTriTiming.BeforeGamePlay, new List<int> {61, 62, 63}));
            //2-30	给你的朋友们
            Stories.Add(new ConfigStoryData(9, 2, 30, eTriTiming.AfterStageComplete,
                new List<int> {71, 72, 73, 74}));
            //3-1	这是什么？
            Stories.Add(new ConfigStoryData(10, 3, 1, eTriTiming.BeforeGamePlay, new List<int> {81, 82, 83, 84, 85}));
            //3-16	无忧侧影
            Stories.Add(new ConfigStoryData(11, 3, 16, eTriTiming.BeforeGamePlay,
                new List<int> {91, 92, 93, 94, 95, 96}));
            //3-30	瓜熟蒂落
            Stories.Add(new ConfigStoryData(12, 3, 30, eTriTiming.AfterStageComplete,
                new List<int> {101, 102, 103, 104}));
            //4-1	凛冬突变
            Stories.Add(new ConfigStoryData(13, 4, 1, eTriTiming.BeforeGamePlay, new List<int> {111, 112}));
            //4-16	渐行渐远
            Stories.Add(new ConfigStoryData(14, 4, 16, eTriTiming.BeforeGamePlay, new List<int> {121, 122}));
            //4-26	标志的尽头
            Stories.Add(new ConfigStoryData(15, 4, 26, eTriTiming.BeforeGamePlay,
                new List<int> {131, 132, 133, 134}));
            //4-30	收获
            Stories.Add(new ConfigStoryData(16, 4, 30, eTriTiming.AfterStageComplete,
                new List<int> {141, 142, 143, 144, 145, 146, 147, 148, 149}));
        }

        /**
         * 初始化对话数据
         */
        private void InitDialogData()
        {
            // The dialogs are cleared for the same reason as the stories. Entries are written with
            // the indexer rather than Add, so assigning an ID twice replaces the earlier line
            // instead of throwing ArgumentException; a repeated key would silently change what
            // some story plays.
            Dialogs.Clear();
            // Each entry takes the ID, the speaker (You or God) and two strings: the Chinese line
            // first, then its English line. The first story plays IDs 1 to 7 in the order of its
            // list, not dictionary order, so the sequence the player sees comes from
            // InitStoryData.
            Dialogs[1] = new ConfigDialogData(1, eTriRole.You, "这是哪儿？我又到了什么新的地方吗？希望在这里能找到答案，往前看看吧。",
                "Where is this ? What new place have I been to ? I hope to find the answer here, lets take a look.");
            Dialogs[2] =
                new ConfigDialogData(2, eTriRole.God, "你该向右边走，向右滑动手指，试试看。", "You should go to the right, slide your finger to the right and try it out.");
            Dialogs[3] = new ConfigDialogData(3, eTriRole.You, "(惊！)你是谁？", "(Shock!) Who are you ? ");
            Dialogs[4] = new ConfigDialogData(4, eTriRole.God, "空的格子将维持你的移动方向，箭头将改变你的移动方向。",
                "An empty grid will maintain your direction of movement and the arrow will change your direction of movement.");
            Dialogs[5] = new ConfigDialogData(5, eTriRole.You, "真是个奇怪的地方。", "It’s a strange place.");
            Dialogs[6] = new ConfigDialogData(6, eTriRole.God, "去终点吧，那里会有你要的。", "Go to the end, there will be what you want.");
            Dialogs[7] = new ConfigDialogData(7, eTriRole.You, "虽然不知道你是谁，但是谢谢你，告诉我该怎么前进。",
                "Although I don't know who you are, thank you for telling me how to move forward.");

            // From here on, each block of IDs matches exactly one story entry, in the same order
            // as InitStoryData: 11-12 the second entry, 21-22 the third, and so on.
            Dialogs[11] = new ConfigDialogData(11, eTriRole.God, "走在这个格子上，我们就可以停下来休息一下，想一想接下来该往哪里走。",
                "Walking on this grid, we can stop and take a break and think about where to go next.");
            Dialogs[12] = new ConfigDialogData(12, eTriRole.You, "是的，也许我是该多停下来想想。而不是盲目的前进呢。",
                "Yes, maybe I should stop and think about it. Instead of blindly moving forward.");

            // 21-22 and 25-27 share the twenties range. A block need not start on a multiple of
            // ten; the only rule is that its IDs do not collide with another story's keys.
            Dialogs[21] =
                new ConfigDialogData(21, eTriRole.God, "小心！这里有个陷阱，别中招了！", "Be careful! There is a trap here!");
            Dialogs[22] = new ConfigDialogData(22, eTriRole.You, "好吧，陷阱这种东西，还是避开的好。", "Ok, I should avoid the trap.");

            Dialogs[25] =
                new ConfigDialogData(25, eTriRole.God, "看，这样的标志，表示你能跳起来，越过一个格子。", "Look, such a sign means you can jump up and skip a grid.");
            Dialogs[26] = new ConfigDialogData(26, eTriRole.You, "那我就可以跳过陷阱了，对吗？", "So I can skip the trap, right ?");
            Dialogs[27] = new ConfigDialogData(27, eTriRole.God, "是的。", "Yes.");

            // 31-38 is the block played with AfterStageComplete timing for the entry whose third
            // argument is 30 and whose second is 1.
            Dialogs[31] = new ConfigDialogData(31, eTriRole.You, "你陪伴了我一整个春天，却仍然不告诉我你是谁吗？",
                "You accompanied me for a whole spring, but still don't tell me who you are?");
            Dialogs[32] = new ConfigDialogData(32, eTriRole.God, "我只是一个能给你一些小小的帮助的人。", "I am just a person who can give you some little help.");
            Dialogs[33] = new ConfigDialogData(33, eTriRole.You, "既然你能给我帮助，那你可以告诉我，我到底是什么吗？",
                "Since you can help me, then you can tell me, what am I?");
            Dialogs[34] = new ConfigDialogData(34, eTriRole.God, "你，就是你。", "you are you.");
            Dialogs[35] = new ConfigDialogData(35, eTriRole.You, "可是我不知道我是谁，不知道来到这个世界的原因，我很想知道答案。",
                "But I don't know who I am and I don't know why I came to this world. I really want to know the answer.");
            Dialogs[36] = new ConfigDialogData(36, eTriRole.God, "你想要的答案，我给不了你。即使我给了你，那也不是你想要的。",
                "I can't give you the answer you want. Even if I gave you, it is not what you want.");
            Dialogs[37] = new ConfigDialogData(37, eTriRole.You, "一定要说的这么晦涩吗？", "Must be so difficult to understand?");
            Dialogs[38] = new ConfigDialogData(38, eTriRole.God, "继续前进吧。答案，会在旅途中出现。", "Go ahead. The answer will appear on the road.");

            // A block may hold a single line; the sixth story entry lists only 41.
            Dialogs[41] = new ConfigDialogData(41, eTriRole.God, "这样的障碍物，无法通过，你将会在它前面停下来。",
                "Such obstacles cannot pass, and you will stop in front of it.");

            Dialogs[51] = new ConfigDialogData(51, eTriRole.God, "你还记得跳跃标志吗？也可以越过障碍。", "Do you remember the JUMP sign? you can also skip the obstacle.");
            Dialogs[52] = new ConfigDialogData(52, eTriRole.You, "我觉得这一切都是你安排好的。", "I think it's all arranged by you.");
            Dialogs[53] = new ConfigDialogData(53, eTriRole.God, "是我安排的，也是你内心安排的。", "It was arranged by me and it was arranged by your inside, too.");
            Dialogs[54] = new ConfigDialogData(54, eTriRole.You, "还是谢谢你告诉我怎么越过障碍。", "Thank you for telling me how to get past the obstacles.");

            Dialogs[61] = new ConfigDialogData(61, eTriRole.You, "这回又是什么？", "What is this time?");
            Dialogs[62] = new ConfigDialogData(62, eTriRole.God, "那个格子，根据你进入的方向，让你右转90度，我想你应该知道哪边是右边吧？",
                "That grid, according to the direction you enter, let you turn 90 degrees to the right, I think you should know which side is the right side?");
            Dialogs[63] = new ConfigDialogData(63, eTriRole.You, "你这是在小瞧我。", "Are You looking down on me?");

            // 71-74 is another AfterStageComplete block, matching the entry with arguments 2 and
            // 30.
            Dialogs[71] = new ConfigDialogData(71, eTriRole.You, "我以为夏天会是我最喜欢的季节，可它反而有了更多的阻碍。",
                "I thought summer would be my favorite season, but it was more difficult.");
            Dialogs[72] = new ConfigDialogData(72, eTriRole.God, "也许你不要把他们当做阻碍，心情就会好些。",
                "Maybe you don't think of them as difficulties, your mood will be better.");
            Dialogs[73] = new ConfigDialogData(73, eTriRole.You, "我觉得你一直在教导我。", "I think you have been teaching me.");
            Dialogs[74] = new ConfigDialogData(74, eTriRole.God, "哈哈。见仁见智，你若能听懂，那自然是教导；否则也只是普通的言语而已。好了，去领略秋天吧。",
                "Haha. If you can understand, then it is teaching; otherwise it is just ordinary words. Ok, let's go to the fall.");

            Dialogs[81] =
                new ConfigDialogData(81, eTriRole.You, "这个标志是指它会旋转吗？", "Does this sign mean it will rotate?");
            Dialogs[82] = new ConfigDialogData(82, eTriRole.God, "你不该把我的话都说了，是的，这个格子每次经过后，它都会自己旋转。",
                "You shouldn't say what i would say. yes, every time you pass it, it will spin itself.");
            Dialogs[83] = new ConfigDialogData(83, eTriRole.You, "那它又有什么含义吗？", "Then what does it mean?");
            Dialogs[84] = new ConfigDialogData(84, eTriRole.God, "......，不是所有的东西都有含义，这便是我想教你的。", "..., not everything has meaning, this is what I want to teach you.");
            Dialogs[85] = new ConfigDialogData(85, eTriRole.You, "......", "..., well");

            Dialogs[91] = new ConfigDialogData(91, eTriRole.You, "这是小叮当的任意门吗？", "Is this the arbitrary door of Doraemon?");
            Dialogs[92] = new ConfigDialogData(92, eTriRole.God, "小叮当是什么？", "What is Doraemon?");
            Dialogs[93] = new ConfigDialogData(93, eTriRole.You, "是一个蓝色的圆圆的猫咪。", "It is a blue round cat.");
            Dialogs[94] = new ConfigDialogData(94, eTriRole.God,
                "想象中......你们的世界真是很有趣呢。总之，进入传送门，会直接从另一个传送门中走出来。",
                "Imaging... your world is really interesting. In short, entering one portal and you will come out from the other portal.");
            Dialogs[95] = new ConfigDialogData(95, eTriRole.You, "那不就是任意门吗？", "Isn't that an arbitrary door?");
            Dialogs[96] = new ConfigDialogData(96, eTriRole.God, "所以我一开始就教你，名字没有那么重要。", "So I taught you from the beginning, the name is not that important.");

            Dialogs[101] = new ConfigDialogData(101, eTriRole.You, "冬天要到了，我觉得我的旅途快走到终点了。", "Winter is coming, I feel that my journey is coming to an end.");
            Dialogs[102] = new ConfigDialogData(102, eTriRole.God, "你找到你要的答案了吗？", "Did you find the answer you want?");
            Dialogs[103] = new ConfigDialogData(103, eTriRole.You, "我好像找到了，又好像没有找到。", "Maybe Yes, Maybe No.");
            Dialogs[104] = new ConfigDialogData(104, eTriRole.God, "也许，经历了最后的冬天，你就会懂了。", "Maybe, after the last winter, you will understand.");

            // 111-112 start the last group of four entries, all keyed by a second argument of 4.
            Dialogs[111] = new ConfigDialogData(111, eTriRole.God, "注意，有一些冰块比较脆弱，你只能通过一次。通过后。它就会变成窟窿（陷阱）。",
                "Note that some ice cubes are more fragile and you can only pass once. After passing. It will become a hole (trap)");
            Dialogs[112] = new ConfigDialogData(112, eTriRole.You, "我还以为最后的时候会比较安逸呢。", "I thought that the last time would be more comfortable.");

            Dialogs[121] = new ConfigDialogData(121, eTriRole.God, "这些箭头太古老了，当你经过后，他们就会消失，以后他们就只是普通的格子了。",
                "These arrows are too old, and when you pass, they will disappear, and later they will be just ordinary grids.");
            Dialogs[122] = new ConfigDialogData(122, eTriRole.You, "如果箭头会消失，我是不是也会消失？", "If the arrow disappears, will I also disappear?");

            Dialogs[131] = new ConfigDialogData(131, eTriRole.You, "是不是又该出现什么新的东西了？", "Is there something new that should happen again?");
            Dialogs[132] = new ConfigDialogData(132, eTriRole.God, "新的不都是好的，旧的也不都是不好的。", "New ones are not all good, old ones are not all bad.");
            Dialogs[133] = new ConfigDialogData(133, eTriRole.You, "所以呢？", "So?");
            Dialogs[134] = new ConfigDialogData(134, eTriRole.God, "没有新的东西了。", "Thers is nothing new.");

            // 141-149 is the final and longest block, nine lines, all listed by the last story
            // entry. Adding an ID here without also adding it to that list leaves the new line
            // unreachable.
            Dialogs[141] = new ConfigDialogData(141, eTriRole.You, "看来我的旅途走到终点了。", "It seems that my journey has come to an end.");
            Dialogs[142] = new ConfigDialogData(142, eTriRole.God, "终点只是短暂的终点，也许他也会是新的起点。我想你找到了答案了吧？",
                "The end point is only a short-term end, maybe he will also be a new starting point. I think you found the answer, right?");
            Dialogs[143] = new ConfigDialogData(143, eTriRole.You, "嗯，就像你说的。其实答案没有那么重要，这四季，我很充实，这就足够了。",
                "Well, just like you said. In fact, the answer is not so important. In the four seasons, I am very fulfilling. This is enough.");
            Dialogs[144] = new ConfigDialogData(144, eTriRole.God, "恭喜你呢。", "Congratulations to you");
            Dialogs[145] = new ConfigDialogData(145, eTriRole.You, "那你能陪我继续经历以后的四季吗？", "Then can you accompany me to continue to experience the next four seasons?");
            Dialogs[146] = new ConfigDialogData(146, eTriRole.God, "接下来是你自己的旅途了。", "Next is your own journey.");
            Dialogs[147] = new ConfigDialogData(147, eTriRole.You, "那我们还能再见吗？", "Then can we meet again?");
            Dialogs[148] = new ConfigDialogData(148, eTriRole.God, "会的，我想还会再见面的，再见了，朋友（我们尽力增加新的剧情关卡！）",
                "Yes, I think we will meet again, goodbye, friends (we try our best to add new plot levels!)");
            // Last entry written. After this the dictionary holds 66 lines.
            Dialogs[149] = new ConfigDialogData(149, eTriRole.You, "保重，朋友。", "Take care, friends.");
        }
    }
}
