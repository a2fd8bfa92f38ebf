/*
 * Builds one BDC page: a PM parameter panel in the top half of a split container and a grid of BM
 * parameter panels below, grouped into four pages of 6, 6, 6 and 3. On construction it loads the
 * register map from the config text file into PubBDC.lstRTUModel. It then registers each PM
 * property that matches a map row in PubBDC.DicPMlst, with a computed Modbus address. The PM
 * panel's selection change picks which BM page is shown. When PubBDC raises OnCeateBM, InitialBM
 * computes addresses for that PM's BM panels and registers them in PubBDC.DicBMlst.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvalio.Component.Cls;
using ShineBus.ConvertHelper;
using ShineBus.Model;
using ShineBus.WinHelper;

namespace ShineBus.UI
{
    public partial class UC_BDCPara : UserControl
    {
        /// <summary>
        /// 1-based position of this BDC; the address formulas subtract 1 from it, and it ends every
        /// dictionary key this control adds.
        /// </summary>
        private int index;
        /// <summary>
        /// Raised after the visible BM page changes, once the grid has been rebuilt.
        /// </summary>
        public Action OnChangePageBM;
        public string BDCParaGroupName { get => bDCParaGroupName; set => bDCParaGroupName = value; }
        private string bDCParaGroupName;

        /// <summary>
        /// Running counter across all four pages, so names run BM0 to BM20 without restarting per
        /// page.
        /// </summary>
        private int AccumulateBM = 0;//用于连续计算BM的数量
        /// <summary>
        /// BM count of the PM handled by the last InitialBM call, read from PubBDC.PMcountdic; it
        /// persists between calls, so a PM with no count entry reuses the previous value.
        /// </summary>
        private int PMLstBM = 0;//记录PM对应的BM节点
        /// <summary>
        /// All 21 BM panels in creation order, alongside the per-page view in dicBM.
        /// </summary>
        private List<UC_BMPara> lsBM;//存储BM数量
        /// <summary>
        /// Page number 0 to 3 mapped to the BM panels shown on that page; InitialUI reads it by the
        /// index the PM panel reports.
        /// </summary>
        private Dictionary<int,List<UC_BMPara>> dicBM=new Dictionary<int, List<UC_BMPara>>();


        private UC_PMPara uC_PMPara;



        /// <summary>
        /// 
        /// </summary>
        /// <param name="index">第几个bdc</param>
        public UC_BDCPara(int index)
        {
            InitializeComponent();
            this.index = index;
            // The PM panel and the BM panels are built here in the constructor, while filling the
            // BM grid and subscribing to PubBDC wait for Load.
            this.InitalUI();
            Load += UC_BDCPara_Load;
        }

        private void UC_BDCPara_Load(object sender, EventArgs e)
        {
            // Shows page 0 first; later pages come from SelectedIndexChanged.
            InitialUI(0);
            // Every BDC page subscribes, so each one handles the same BM creation event.
            PubBDC.OnCeateBM += InitialBM;
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void InitalUI()
        {
            //计算的值初始化，解决设置参数后参数间发生的参数新增的问题。
            PMLstBM = 0;
            AccumulateBM = 0;
            //将BMrtu解析出来用于界面属性赋值
            string path = Application.StartupPath + "/Config/ModbusBDCRTUModel.txt";
            // Each instance rereads the map and replaces the shared PubBDC.lstRTUModel, so the
            // last constructed page leaves its copy there.
            DataTable dt = FileExport.TXT2DataTable(path);
            PubBDC.lstRTUModel = HelperConvert.DataTableToList<BDC>(dt);
            //计算下面BMlst集合
             lsBM = new List<UC_BMPara>();
            //BM按照6，6，6，3分隔
            for (int j = 0;j<4;j++)
            {
                List<UC_BMPara> lsBM1= new List<UC_BMPara>();
                // dicBM is empty at construction, so every page gets filled.
                if (!dicBM.ContainsKey(j))
                {
                    //最后一节3个
                    if (j == 3)
                    {
                        // Page 3 holds 3 panels and pages 0 to 2 hold 6, giving BM0–BM17 on the
                        // first three pages and BM18–BM20 on the last.
                        for (int i = 0; i < 3; i++)
                        {
                            // Each panel gets its own new model, which it binds to on its Load.
                            UC_BMPara uC_BMPara = new UC_BMPara(new VM_BMModel2());
                            uC_BMPara.Dock = DockStyle.Fill;
                            uC_BMPara.groupName = string.Format("BM{0}", AccumulateBM);
                            lsBM.Add(uC_BMPara);
                            lsBM1.Add(uC_BMPara);
                            AccumulateBM++;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            UC_BMPara uC_BMPara = new UC_BMPara(new VM_BMModel2());
                            uC_BMPara.Dock = DockStyle.Fill;
                            uC_BMPara.groupName = string.Format("BM{0}", AccumulateBM);
                            lsBM.Add(uC_BMPara);
                            lsBM1.Add(uC_BMPara);
                            AccumulateBM++;
                        }
                    }
                }
                dicBM.Add(j, lsBM1);
            }

            //计算上面PMlst集合
            uC_PMPara= new UC_PMPara();
            PropertyInfo[] lstpro;
            // Only properties carrying UIHelpAttribute take part, and of those only the ones whose
            // Title and group match a map row's Name and Funtion after trimming.
            lstpro = uC_PMPara.PMModels.GetType().GetProperties();
            Array.ForEach(lstpro, p =>
            {
                UIHelpAttribute ii = p.GetCustomAttribute<UIHelpAttribute>();
                if (ii != null)
                {
                    var bdcrtu = PubBDC.lstRTUModel.Find(o =>
                         o.Name.Trim() == (ii).Title.Trim() && o.Funtion.Trim() == (ii).group.Trim()
                        );
                    //调用属性类不属于配置文件，不复制，需要特别设置
                    if (bdcrtu != null)
                    {
                        // A fresh copy is made so the address rewrite below does not alter the
                        // shared map row.
                        BDC bdc = new BDC
                        {
                            Funtion = bdcrtu.Funtion,
                            Name = bdcrtu.Name,
                            StartAddress = bdcrtu.StartAddress,
                            Ratio = bdcrtu.Ratio,
                            Type =bdcrtu.Type,
                            Count = bdcrtu.Count,
                            PraName=bdcrtu.PraName,
                            Unit=bdcrtu.Unit
                        };
                        // The unit from the map is written onto the attribute found for this
                        // property.
                        ii.Unit = bdc.Unit;
                        if (bdc != null)
                        {
                            //备用参数类型是为了给后续备用变量增加时准备的
                            if(bdcrtu.StartAddress==null)
                            {
                                // This writes to the shared map row, so the int.Parse calls below,
                                // which read that row, have text to parse.
                                bdcrtu.StartAddress = "999999999"; //防止后续存在空引用
                            }
                            if (bdc.Funtion.Contains("PM系统信息"))
                            {
                                // PM system-info rows sit in a 40-register block per BDC starting
                                // at 5000, offset from 3085; e.g. index 2 and map address 3090
                                // give 5000 + 40 + 3090 − 3085 = 5045, stored as "5045_03".
                                bdc.StartAddress =  (5000 + (index-1) * 40 +int.Parse(bdcrtu.StartAddress.Trim()) - 3085).ToString() + "_03";
                            }
                            else
                            {
                                // Map addresses 3125 and 3129 keep their own number; every other
                                // row uses a 108-register block per BDC from 4008, offset from
                                // 3165, e.g. index 1 and map address 3170 give 4008 + 0 + 5 =
                                // 4013, stored as "4013_04".
                                if(int.Parse(bdcrtu.StartAddress.Trim())==3125|| int.Parse(bdcrtu.StartAddress.Trim()) ==3129)
                                {
                                    bdc.StartAddress = $"{int.Parse(bdcrtu.StartAddress.Trim())}_04"; //屏蔽变量
                                }
                                else


                                bdc.StartAddress = (4008 + (index-1) * 108 + int.Parse(bdcrtu.StartAddress.Trim()) - 3165).ToString() + "_04"; //地址
                            }
                               
                            // The function suffix is appended a second time, so the example above
                            // ends up stored as "5045_03_03".
                            if (bdc.Funtion.Contains("PM系统信息"))
                            {
                                bdc.StartAddress = bdc.StartAddress + "_03";
                            }
                            else
                            {
                                bdc.StartAddress = bdc.StartAddress + "_04";
                            }
                            //存储模式 地址_数量_参数名称_index  注意：根据最后一位分割标注是第几个PM一体机  显示数据时_分割 最后的index基本没用
                            string key = $"{bdc.StartAddress}_{bdc.Count}_{bdc.PraName}_{index}";
                            // Key is address, register count, parameter name and BDC index; an
                            // existing key is left as is, so a repeated entry keeps its first PM
                            // binding.
                            if (!PubBDC.DicPMlst.ContainsKey(key))
                            {
                                PubBDC.DicPMlst.Add(key, new Tuple<BDC, VM_PMModelcs, UC_PMPara>(bdc, uC_PMPara.PMModels,uC_PMPara));
                            }
                        }
                    }
                }
            }); //遍历

           
            //events
            uC_PMPara.OnselectChange += SelectedIndexChanged;
            // Group name reads PM1, PM2 and so on, following index.
            uC_PMPara.GroupName = $"PM{index}";
            splitContainer1.Panel1.Controls.Add(uC_PMPara);
            uC_PMPara.Dock = DockStyle.Fill;


        }

        /// <summary>
        /// 现在用PM柜数量替代BM的数量，为统一化
        /// </summary>
        /// <param name="indx">当前PM的编号下标</param>
        public void InitialUI(int indx)
        {

            try
            {
                //数据刷新
                tlp_Content.Controls.Clear();
                // Grid row: 0 for panels 0–2 of the page, 1 for panels 3–5.
                int j = 0;

                // Page numbers not in dicBM leave the grid empty after the Clear above.
                if (dicBM.ContainsKey(indx))
                {
                    for (int t = 0; t < dicBM[indx].Count; t++)
                    {
                        // Once t reaches 3, j switches to 1 and stays there, and the column
                        // becomes t − 3; e.g. t = 4 goes to column 1, row 1, so at most six panels
                        // fill the 3-column table.
                        if (t % 3 == 0 && t != 0)
                            j = 1;
                        // Each call wraps the panels in new GroupBoxes captioned with the panel's
                        // groupName; adding a panel to a new box moves it out of its old one.
                        GroupBox groupBox1 = new GroupBox();
                        groupBox1.Name = dicBM[indx][t].groupName ?? "";
                        groupBox1.Text = dicBM[indx][t].groupName ?? "";
                        groupBox1.Controls.Add(dicBM[indx][t]);
                        dicBM[indx][t].Dock = DockStyle.Fill;
                        groupBox1.Dock = DockStyle.Fill;
                        if (j == 1)
                        {
                            tlp_Content.Controls.Add(groupBox1, t - 3, j);
                        }
                        else tlp_Content.Controls.Add(groupBox1, t, j);
                    }
                }
            }
            catch (Exception s)
            {
                // Errors are logged and swallowed, leaving whatever was added before the failure.
                DuiHelpers.DuiHelperLog.WriteErrorLog(s);
            }


        }


        /// <summary>
        /// 新增、删除、修改BM参数信息  参数:PMIndex-当前对应的PM编号(A001740A)；根据协议来判断获取PM信息下标，然后将PM相对应的BM数量加载
        /// </summary>
        /// <param name="pMIndex"></param>
        private void InitialBM(string pMIndex,int BDCIndex)
        {

            try
            {
                // Number of BMs belonging to earlier PMs; it offsets the address blocks so the BMs
                // of later PMs follow those before them.
                int CountBM = 0;
                List <UC_BMPara> lstmBMPara = new List<UC_BMPara>();
                // Register numbers 4041, 4149 and 4257 select the first, second and third PM; any
                // other value leaves the list empty and nothing is registered.
                if (pMIndex == "4041")
                {
                    lstmBMPara = PubBDC.dicBdc["1"].lsBM;
                    if(PubBDC.PMcountdic.ContainsKey(4041))
                    {
                        // PMcountdic holds the BM count as text, keyed by the same numbers as
                        // ints.
                        PMLstBM = int.Parse(PubBDC.PMcountdic[4041]);
                    }
                }
                else if (pMIndex == "4149")
                {
                    lstmBMPara = PubBDC.dicBdc["2"].lsBM;
                    if (PubBDC.PMcountdic.ContainsKey(4149))
                    {
                        // Example: 4041 → "3" and 4149 → "4" give PMLstBM 4 and CountBM 3, so this
                        // PM's BMs take blocks 3 to 6.
                        PMLstBM = int.Parse(PubBDC.PMcountdic[4149]);
                        if (PubBDC.PMcountdic.ContainsKey(4041))
                        {
                            CountBM= int.Parse(PubBDC.PMcountdic[4041]);
                        }
                        else
                        {
                            CountBM = 0;
                        }
                    }
                }
                else if (pMIndex == "4257")
                {
                    lstmBMPara = PubBDC.dicBdc["3"].lsBM;
                    if (PubBDC.PMcountdic.ContainsKey(4257))
                    {
                        PMLstBM = int.Parse(PubBDC.PMcountdic[4257]);
                        if (PubBDC.PMcountdic.ContainsKey(4149))
                        {
                            // The third PM starts after the BMs of both earlier PMs.
                            CountBM=int.Parse(PubBDC.PMcountdic[4149]) + int.Parse(PubBDC.PMcountdic[4041]) ;
                        }
                        else
                        {
                            CountBM = int.Parse(PubBDC.PMcountdic[4041]);
                        }
                    }
                }

                for (int i = 0;i< lstmBMPara.Count;i++)
                {
                    var mBMPara = lstmBMPara[i];
                    // Only the first PMLstBM panels get real addresses; the rest go to the branch
                    // below.
                    if (i < PMLstBM)
                     {
                         PropertyInfo[] lstpro;
                        lstpro = mBMPara.bM.GetType().GetProperties();

                        Array.ForEach(lstpro, p =>
                        {
                            UIHelpAttribute ii = p.GetCustomAttribute<UIHelpAttribute>();
                            if (ii != null)
                            {
                                // Like the PM and placeholder lookups, this compares trimmed Name
                                // and Funtion, so padded config text still matches here.
                                var bdcrtu = PubBDC.lstRTUModel.Find(o =>
                                     o.Name.Trim() == (ii).Title.Trim() && o.Funtion.Trim() == (ii).group.Trim()
                                    );
                                //调用属性类不属于配置文件，不复制，需要特别设置
                                if (bdcrtu != null)
                                {
                                    // Copy of the map row, so the address rewrite leaves the
                                    // shared row unchanged.
                                    BDC bdc = new BDC
                                    {
                                        Funtion = bdcrtu.Funtion,
                                        Name = bdcrtu.Name,
                                        StartAddress = bdcrtu.StartAddress,
                                        Ratio = bdcrtu.Ratio,
                                        Type = bdcrtu.Type,
                                        Count = bdcrtu.Count,
                                        PraName = bdcrtu.PraName,
                                        Unit = bdcrtu.Unit
                                    };
                                    ii.Unit = bdc.Unit;
                                    if (bdc != null)
                                    {

                                        if (bdc.Funtion.Contains("BM系统信息"))
                                        {
                                            // BM rows take 20 registers per BM, from 5400 for
                                            // system info and 5080 for internal info, offset from
                                            // 10000; e.g. CountBM 2 and map address 10003 give
                                            // 5400 + 40 + 3 = 5443.
                                            bdc.StartAddress = (5400 + CountBM*20 + int.Parse(bdc.StartAddress.Trim()) - 10000).ToString() + "_03";
                                        }
                                        else if (bdc.Funtion.Contains("BM内部信息"))
                                        {
                                            bdc.StartAddress = (5080 + CountBM*20 + int.Parse(bdc.StartAddress.Trim()) - 10000).ToString() + "_04";
                                        }

                                        // As in the PM path, the suffix is appended again, e.g.
                                        // "5443_03_03"; rows matching neither BM function keep
                                        // their map address with "_04" added.
                                        if (bdc.Funtion.Contains("BM系统信息"))
                                        {
                                            bdc.StartAddress = bdc.StartAddress + "_03";
                                        }
                                        else
                                        {
                                            bdc.StartAddress = bdc.StartAddress + "_04";
                                        }
                                        //存储模式 地址_数量_参数名称_index  注意：根据最后一位分割标注是第几个BM一体机  显示数据时_分割 最后的index基本没用
                                        string key = $"{bdc.StartAddress}_{bdc.Count}_{bdc.PraName}_{index}";
                                        // The outer check looks up the bare address among the
                                        // keys, which carry count, name and index as well; the
                                        // inner check skips a key already present.
                                        if (!PubBDC.DicBMlst.Keys.Contains(bdc.StartAddress ?? ""))
                                        {
                                            if (!PubBDC.DicBMlst.ContainsKey(key))
                                            {
                                                PubBDC.DicBMlst.Add(key, new Tuple<BDC, VM_BMModel2, UC_BMPara>(bdc, mBMPara.bM, mBMPara));
                                                
                                               
                                            }
                                        }
                                    }
                                }
                            }
                        });

                    }
                    else
                    {
                        PropertyInfo[] lstpro;
                        lstpro = mBMPara.bM.GetType().GetProperties();

                        Array.ForEach(lstpro, p =>
                        {
                            UIHelpAttribute ii = p.GetCustomAttribute<UIHelpAttribute>();
                            if (ii != null)
                            {
                                var bdcrtu = PubBDC.lstRTUModel.Find(o =>
                                     o.Name.Trim() == (ii).Title.Trim() && o.Funtion.Trim() == (ii).group.Trim()
                                    );
                                //调用属性类不属于配置文件，不复制，需要特别设置
                                if (bdcrtu != null)
                                {
                                    BDC bdc = new BDC
                                    {
                                        Funtion = bdcrtu.Funtion,
                                        Name = bdcrtu.Name,
                                        StartAddress = bdcrtu.StartAddress,
                                        Ratio = bdcrtu.Ratio,
                                        Type =bdcrtu.Type ,
                                        Count = bdcrtu.Count,
                                        PraName = bdcrtu.PraName,
                                        Unit = bdcrtu.Unit
                                    };
                                    // Panels past the PM's BM count are registered under the fixed
                                    // key "1"; once one such entry exists, later ones are skipped.
                                    if (bdc.Funtion.Contains("BM系统信息")|| bdc.Funtion.Contains("BM内部信息"))
                                    {
                                        string key = $"1";
                                        if (!PubBDC.DicBMlst.ContainsKey(key))
                                        {
                                            PubBDC.DicBMlst.Add(key, new Tuple<BDC, VM_BMModel2, UC_BMPara>(bdc, mBMPara.bM, mBMPara));
                                        }
                                    }
                                }
                            }
                        });

                    }

                    // Advances for every panel, within the count or not, so each BM takes the next
                    // 20-register block.
                    CountBM++;

                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing dicBdc key or an unparseable count are logged, and the
                // remaining panels are not processed.
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }


        }


        /// <summary>
        /// Walks a control tree recursively and sets the caption of each Label named tlab_LowTemp:
        /// NEnableLine 0 gives the LN text, any other value the -N text.
        /// </summary>
        private void EnumControls( Control container,int NEnableLine)
        {
            foreach (Control c in container.Controls)
            {
                //使用Is关键字判断对象是否属于分组框类型
                if (c is Label)
                {
                    Label c1 = c as Label;
                    if (c1.Name == "tlab_LowTemp")
                    {
                        if (NEnableLine == 0)
                        {
                            c1.Text = "Overvoltage U > LN (V):";
                        }
                        else
                        {
                            c1.Text = "Overvoltage U > -N (V):";
                        }
                    }
                }
                if (container.Controls.Count > 0)
                {
                    EnumControls(c, NEnableLine);
                }
            }
        }



        /// <summary>
        /// Moves the splitter to j, then sizes the table's fixed third row from the resulting
        /// distance: 330 gives 800, 476 gives 140, anything else 40.
        /// </summary>
        public void ChangeTablePanelSize(int j)
        {
            splitContainer1.SplitterDistance = j;
            if (splitContainer1.SplitterDistance == 330)
            {
                this.tlp_Content.RowStyles[2].Height = 800;
            }
            else if(splitContainer1.SplitterDistance == 476) this.tlp_Content.RowStyles[2].Height = 140;
            else this.tlp_Content.RowStyles[2].Height = 40;

        }

        /// <summary>
        /// Handler for the PM panel's selection: −1 changes nothing; any other value shows that BM
        /// page and raises OnChangePageBM.
        /// </summary>
        private void SelectedIndexChanged(int obj)
        {
            if (obj == -1)
            {
                return;
            }
            InitialUI(obj);
            OnChangePageBM?.Invoke();
        }
    }
}
