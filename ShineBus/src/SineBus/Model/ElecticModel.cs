/*
 * A view model that holds inverter energy and battery readings as display strings, with one shared
 * instance exposed through Default. Each reading is an auto-property that starts as an empty
 * string and carries a UIHelpAttribute giving its group, caption, unit, label control and numeric
 * settings. DataModel falls back to the shared instance whenever no other model has been assigned.
 * Assigning DataModel stores the new model and raises a change notice for Eself_today only.
 */
using DuiHelpers.MVVM;
using ShineBus.WinHelper;
using Obvalio.Core.DataModel;

namespace SineBus.Model
{
	public class ElecticModel : ViewModelBase
	{
		/// <summary>
		/// Backing store for Default; it stays null until the first read of Default.
		/// </summary>
		private static ElecticModel electicModel;
		public static ElecticModel Default
		{
			// The first read creates the instance. If the setter later stores null, the next read
			// builds a fresh one.
			get
			{
				if (electicModel == null)
				{
					electicModel = new ElecticModel();
				}

				return electicModel;
			}
            set
            {
				electicModel = value;
            }
		}


		/// <summary>
		/// Public, so instances other than Default can be built and assigned through DataModel.
		/// </summary>
		public ElecticModel()
		{}

		/// <summary>
		/// Null here means "use Default". This is a public field, so writing to it directly
		/// bypasses the DataModel setter and its notification.
		/// </summary>
		public ElecticModel _DataModel = null;
		public override object DataModel
		{
			get
			{
				// When nothing has been assigned, Default is returned. For Default itself this is
				// its own instance.
				return _DataModel ?? Default;
			}
			set
			{
				if (value == null)
				{
					// Null is swapped for the shared instance, so the stored model is only null
					// before the first assignment.
					value = Default;
				}
				// The cast throws InvalidCastException if the value is any type other than
				// ElecticModel.
				base.Set<ElecticModel>(ref _DataModel, (ElecticModel)value);
				// Only this one property name is announced. Bindings to the other readings are not
				// told that the model changed.
				this.RaisePropertyChanged("Eself_today");
			}
		}

		#region 电量信息
		/// <summary>
		/// 自发自用今日发电量
		/// </summary>
		[UIHelpAttribute("电量信息", "自发自用今日发电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8063, 2, 10.0, null, null)]
		public string Eself_today
		{
			// Auto-properties raise no change notification, so the UI only picks up new values
			// through a later notification such as the one in the DataModel setter.
			get;
			set;
		} = "";

		/// <summary>
		/// 自发自用总发电量
		/// </summary>
		[UIHelpAttribute("电量信息", "自发自用总发电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8065, 2, 10.0, null, null)]
		public string Eself_total
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 系统产出今日发电量
		/// </summary>
		[UIHelpAttribute("电量信息", "系统产出今日发电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8047, 2, 10.0, null, null)]
		public string Esys_today
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 系统产出总发电量
		/// </summary>
		[UIHelpAttribute("电量信息", "系统产出总发电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8061, 2, 10.0, null, null)]
		public string Esys_total
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 负载当天使用电量
		/// </summary>
		[UIHelpAttribute("电量信息", "负载当天使用电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8075, 2, 10.0, null, null)]
		public string Eload_today
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 负载使用总电量
		/// </summary>
		[UIHelpAttribute("电量信息", "负载使用总电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8077, 2, 10.0, null, null)]
		public string Eload_total
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 日取电量
		/// </summary>
		[UIHelpAttribute("电量信息", "日取电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8067, 2, 10.0, null, null)]
		public string Etouser_today
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 总取电量
		/// </summary>
		[UIHelpAttribute("电量信息", "总取电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8069, 2, 10.0, null, null)]
		public string Etouser_total
		{
			get;
			set;
		} = "";


		/// <summary>
		/// 日馈电量
		/// </summary>
		[UIHelpAttribute("电量信息", "日馈电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8071, 2, 10.0, null, null)]
		public string Etogrid_today
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 总馈电量
		/// </summary>
		[UIHelpAttribute("电量信息", "总馈电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8073, 2, 10.0, null, null)]
		public string Etogrid_total
		{
			get;
			set;
		} = "";
		/// <summary>
		/// 系统当天放电量
		/// </summary>
		[UIHelpAttribute("电量信息", "系统当天放电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8049, 2, 10.0, null, null)]
		public string Ediscr_today
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 系统总放电量
		/// </summary>
		[UIHelpAttribute("电量信息", "系统总放电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8051, 2, 10.0, null, null)]
		public string Ediscr_total
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 系统当天充电量
		/// </summary>
		[UIHelpAttribute("电量信息", "系统当天充电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8053, 2, 10.0, null, null)]
		public string Ecr_today
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 系统总充电量
		/// </summary>
		[UIHelpAttribute("电量信息", "系统总充电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 8055, 2, 10.0, null, null)]
		public string Ecr_total
		{
			get;
			set;
		} = "";
		/// <summary>
		/// PV日发电量
		/// </summary>
		[UIHelpAttribute("电量信息", "PV日发电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 53, 2, 10.0, null, null)]
		public string Eactoday
		{
			get;
			set;
		} = "";

		/// <summary>
		/// PV总共发电量
		/// </summary>
		[UIHelpAttribute("电量信息", "PV总共发电量", 1000f, 0f, 0f, "KWh", CtrlType.Label, 55, 2, 10.0, null, null)]
		public string Eactotal
		{
			get;
			set;
		} = "";
		#endregion

		#region 电池系统信息
		/// <summary>
		/// 电压
		/// </summary>
		[UIHelpAttribute("电池信息", "电压", 1000f, 0f, 0f, "V", CtrlType.Label, 8034, 1, 10.0, null, null)]
		public string BATVolt
		{
			get;
			set;
		} = "";

		/// <summary>
		/// 电流
		/// </summary>
		[UIHelpAttribute("电池信息", "电流", 1000f, 0f, 0f, "A", CtrlType.Label, 8035, 1, 10.0, null, null)]
		public string BATCurr
		{
			get;
			set;
		} = "";

		/// <summary>
		/// SOC
		/// </summary>
		[UIHelpAttribute("电池信息", "电池SOC", 1000f, 0f, 0f, null, CtrlType.Label, 8093, 1, 10.0, null, null)]
		public string SOC
		{
			// Unlike the other readings, SOC passes null as its unit argument.
			get;
			set;
		} = "";
		#endregion

	}

}
