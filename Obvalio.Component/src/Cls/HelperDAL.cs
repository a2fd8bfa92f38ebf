using System;
using System.Collections.Generic;
using System.Linq;
using DuiHelpers;
using Obvalio.Component.Chromatogram;
using Obvalio.Core.DataModel;
using Obvalio.Core.Interface;
using Obvalio.SQLite;

namespace Obvalio.Component.Cls
{
    /// <summary>
    /// The screens' shared state and the sequence configurations in the program's database
    /// (Data\BrilerelDb.db, through HelperDB's HelperSQL): the sets (SequenceConfigList), their
    /// items (SequenceConfigItem) and the run states made from them (SequenceRunState).
    /// </summary>
    public static class HelperDAL
    {
        public static ModulesType ModuleType;
        public static string ModuleName => Enum.GetName(typeof(ModulesType), ModuleType);
        public static IN2207Interaction n2207Interaction;
        public static IN3608Interaction n3608Interaction;

        /// <summary>
        /// 实验状态: the selected experiment set and the one being analysed; empty until one is chosen.
        /// </summary>
        public static bool IsStartExper;
        public static ExperSet SelExperSet = new ExperSet { sequenceList = new SequenceList(), sequenceConfigList = new SequenceConfigList() };
        public static ExperSet AnalysisExperSet = new ExperSet();

        /// <summary>
        /// 积分: the FID buffers UC_Integral draws, and what it hands on when a curve is integrated.
        /// </summary>
        public static HelperIntegral helperIntegral = new HelperIntegral();
        public static bool IsShowIntegralUI;
        public static bool IsIntegral;
        public static Action Actoin_IntegralOpen;
        public static Action<Dictionary<string, double>> Action_AddHistoryData;
        public static Action<string> Action_AddNewChromatogram;

        /// <summary>
        /// The items of the set last loaded, ordered by No; the grids bind to this one list.
        /// </summary>
        public static List<SequenceConfigItem> ls_SequenceConfigItems = new List<SequenceConfigItem>();
        /// <summary>
        /// The sets a screen lists (007's UC_Para binds to it).
        /// </summary>
        public static List<SequenceConfigList> ls_SequenceConfigLists = new List<SequenceConfigList>();

        private static bool isModelInited = false;
        public static HelperSQL HelperSQL
        {
            get
            {
                if (!isModelInited)
                {
                    HelperDB.HelperSQL.InitModel(typeof(SequenceConfigList), "Id");
                    HelperDB.HelperSQL.InitModel(typeof(SequenceConfigItem), "Id");
                    HelperDB.HelperSQL.InitModel(typeof(SequenceRunState), "Id");
                    isModelInited = true;
                }
                return HelperDB.HelperSQL;
            }
        }

        public static int MaxID<T>()
        {
            return HelperSQL.GetMaxID<T>();
        }

        public static List<SequenceConfigList> GetSequenceConfigList()
        {
            return HelperSQL.GetAll<SequenceConfigList>(" 1=1 order by Id ");
        }

        public static SequenceConfigList GetSequenceConfigList(int id)
        {
            return HelperSQL.GetAll<SequenceConfigList>($" Id={id} ").FirstOrDefault();
        }

        public static void AddSequenceConfigList(SequenceConfigList item)
        {
            HelperSQL.Insert<SequenceConfigList>(item);
        }

        /// <summary>
        /// Loads the items of a set into ls_SequenceConfigItems.
        /// </summary>
        public static List<SequenceConfigItem> GetSequenceConfigItems(int sequeConfigID)
        {
            ls_SequenceConfigItems.Clear();
            ls_SequenceConfigItems.AddRange(HelperSQL.GetAll<SequenceConfigItem>($" SequeConfigID={sequeConfigID} order by No "));
            return ls_SequenceConfigItems;
        }

        /// <summary>
        /// Adds an item at the end of its set: the next Id and No.
        /// </summary>
        public static bool AddSequenceConfig(SequenceConfigItem item)
        {
            item.Id = Math.Max(MaxID<SequenceConfigItem>(), 0) + 1;
            item.No = ls_SequenceConfigItems.Count == 0 ? 1 : ls_SequenceConfigItems.Max(o => o.No) + 1;
            if (!HelperSQL.Add<SequenceConfigItem>(item))
                return false;
            ls_SequenceConfigItems.Add(item);
            return true;
        }

        public static void DelSequenceConfig(SequenceConfigItem item)
        {
            HelperSQL.DeleteByID<SequenceConfigItem>(item.Id);
            ls_SequenceConfigItems.Remove(item);
        }

        public static void UpdateSequenceConfigItem(string field, string value, string id)
        {
            HelperSQL.UpdateField<SequenceConfigItem>(field, value, id);
        }

        /// <summary>
        /// Whether another item of the set has this name: the grid has already put the name on the
        /// item it edits, so a repeat is held twice by the loaded items (Mono also reports a cell
        /// left as it was, whose name the item holds once).
        /// </summary>
        public static bool CheckSequenceConfigNameRepeat(int sequeConfigID, string name)
        {
            return ls_SequenceConfigItems.Count(o => o.SequeConfigID == sequeConfigID && o.Name == name) > 1;
        }

        /// <summary>
        /// Swaps the No of the item at this row with the one above; false at the top.
        /// </summary>
        public static bool UpSequenceConfig(int index)
        {
            return SwapNo(index, index - 1);
        }

        public static bool DownSequenceConfig(int index)
        {
            return SwapNo(index, index + 1);
        }

        private static bool SwapNo(int a, int b)
        {
            if (a < 0 || b < 0 || a >= ls_SequenceConfigItems.Count || b >= ls_SequenceConfigItems.Count)
                return false;
            SequenceConfigItem x = ls_SequenceConfigItems[a], y = ls_SequenceConfigItems[b];
            int no = x.No;
            x.No = y.No;
            y.No = no;
            UpdateSequenceConfigItem("No", $"{x.No}", $"{x.Id}");
            UpdateSequenceConfigItem("No", $"{y.No}", $"{y.Id}");
            return true;
        }

        /// <summary>
        /// Loads the items of a set, and gives its run states: those stored, or else one made and
        /// stored for each item.
        /// </summary>
        public static List<SequenceRunState> GetOrCreateSequenceConfigRunState(int sequeConfigID)
        {
            GetSequenceConfigItems(sequeConfigID);
            List<SequenceRunState> states = HelperSQL.GetAll<SequenceRunState>($" ConfigListID={sequeConfigID} order by No ");
            if (states.Count == 0 && ls_SequenceConfigItems.Count > 0)
            {
                foreach (SequenceConfigItem item in ls_SequenceConfigItems)
                {
                    SequenceRunState state = new SequenceRunState();
                    foreach (var p in typeof(SequenceConfigItem).GetProperties())
                        typeof(SequenceRunState).GetProperty(p.Name)?.SetValue(state, p.GetValue(item));
                    state.ConfigListID = sequeConfigID;
                    state.InTime = DateTime.Now;
                    states.Add(state);
                }
                HelperSQL.AddList(states);
                states = HelperSQL.GetAll<SequenceRunState>($" ConfigListID={sequeConfigID} order by No ");
            }
            return states;
        }
    }
}
