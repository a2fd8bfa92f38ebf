using System.Runtime.CompilerServices;

// 单元测试访问本程序集的内部类型（标定、峰、图谱数据）
[assembly: InternalsVisibleTo("Obvalio.Tests")]
