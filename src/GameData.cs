/*
 * Declares the plain data tree for one level: board machines and shaft links, boxed machines,
 * target types, stars and hints. Each list is created by a field initializer, so a newly
 * constructed object never holds a null list. Positions are stored as Vec, a float pair that
 * converts to and from Unity's Vector2.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.ComponentModel;

public class GameData
{
    public BoardData boardData = new BoardData();
    public BoxData boxData = new BoxData();
    public TargetData targetData = new TargetData();
    public StarData starData = new StarData();
    /// <summary>
    /// Json.NET skips hints on both write and read, so a serialized GameData carries no hint data.
    /// </summary>
    [JsonIgnore]
    public HintData hintData = new HintData();
    public class BoardData
    {
        public List<MachineData> machineDatas = new List<MachineData>();
        public List<ShaftConnectData> shaftConnectDatas = new List<ShaftConnectData>();
    }
    public class BoxData
    {
        public List<MachineInBoxData> machineInBoxDatas = new List<MachineInBoxData>();
    }
    public class TargetData
    {
        /// <summary>
        /// Target types are stored as the int casts of TargetType values.
        /// </summary>
        public List<int> targetTypes = new List<int>();
    }
    public class StarData
    {
        public List<StarInBoardData> starInBoardDatas = new List<StarInBoardData>();
    }
    public class StarInBoardData
    {
        public Vec pos;
    }
    public class ShaftConnectData
    {
        public int shaftId1;
        public int shaftId2;
    }

    public class MachineData
    {
        public int id;
        public MachineType machineType;
        public Vec pos;
        public Vec scale;
        /// <summary>
        /// This attribute only has an effect under a DefaultValueHandling setting that ignores or
        /// populates defaults; with Json.NET's default settings, flipped is still written.
        /// </summary>
        [DefaultValue(false)]
        public bool flipped = false;
        public float rotationZ;
        public bool rotateAble;
        public bool scaleAble;
        public bool moveAble;
        public string optionData;

    }
    public class MachineInBoxData
    {
        public MachineType machineType;
        public int numMachine;
    }
    public class HintData
    {
        public List<HintInBoardData> hintInBoardDatas = new List<HintInBoardData>();
    }
    public class HintInBoardData
    {
        public int hintIndex;
        public int hintType;
        public int machineType;
        public Vec pos;
        public int[] chainIndexs;
        public bool inChain;
        public int numLoop;
        public string buttonName;
    }
    public class Vec
    {
        public float x;
        public float y;
        /// <summary>
        /// The empty constructor lets Json.NET create a Vec when reading, since the class has
        /// several constructors.
        /// </summary>
        public Vec()
        {

        }
        public Vec(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public Vec(Vector2 pos)
        {
            x = pos.x;
            y = pos.y;
        }
        public Vector2 Vector2()
        {
            return new Vector2(x, y);
        }
    }
}
