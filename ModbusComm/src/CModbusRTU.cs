/*
 * Holds the master's shared state and reads coils as bits, bytes and 16/32-bit integers. The
 * constructor builds the SerialPort and attaches the receive handler. Each read requires that port
 * to be open, builds a 0x01 request with PackReadCmd, and exchanges it through WriteAndReadBytes.
 * It then checks the CRC and the echoed address and function code, and decodes data from reply
 * index 3. Multi-byte coil values are ordered by ReadCoilBytesFormat. Failures return false with
 * Value untouched, and exceptions are turned into queued log text through Enqueue instead of
 * reaching the caller.
 */
using Converter;
using Converter.Modbus;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using ThreadLock;

namespace ModbusComm
{
	/// <summary>
	/// The state of the RTU master that the other parts use: the serial port, the log and reply
	/// queues, the thread lock and the byte-order settings, and the coil reads (0x01) of
	/// IModbusComm, written like their discrete-input twins (0x02).
	/// </summary>
	public sealed partial class CModbusRTU : IModbusComm
	{
		/// <summary>
		/// Created in the constructor. Each read checks IsOpen on it before sending, so every read
		/// returns false while the port is closed.
		/// </summary>
		private SerialPort RS232CPort;
		private CThreadLock SyncLocker = new CThreadLock();
		private Queue<string> qErrorMsg = new Queue<string>();
		private Queue<CReadbackData> qReceivedDataQueue = new Queue<CReadbackData>();
		private string sErrorMsgForReadWrite = "";
		/// <summary>
		/// When set, a CRC mismatch in a reply is queued as a log line. When clear, the read still
		/// returns false but logs nothing.
		/// </summary>
		private bool bSaveReceivedStringToLog = false;
		private bool bSaveSendStringToLog = false;
		private bool ShowMessageDialog = false;
		private bool bEnableThreadLock = true;
		private bool bIsDisposing = false;
		private bool bIsConnected = false;
		private bool bReadSlaveDataOnly = false;
		// 等待从站回复的最长时间(ms)，以及等待期间查询串口的间隔(ms)
		private int iWaitFeedbackTime;
		private int iSleepTime = 10;

		/// <summary>
		/// 创建RTU主站，串口在Open()时打开
		/// </summary>
		/// <param name="PortName">串口名，如 COM1 或 /dev/ttyUSB0</param>
		/// <param name="BaudRate">波特率</param>
		/// <param name="Parity">校验位</param>
		/// <param name="DataBits">数据位</param>
		/// <param name="StopBits">停止位</param>
		/// <param name="WaitFeedbackTime">等待从站回复的最长时间(ms)</param>
		public CModbusRTU(string PortName, int BaudRate = 9600, Parity Parity = Parity.None, int DataBits = 8, StopBits StopBits = StopBits.One, int WaitFeedbackTime = 1000)
		{
			// Constructing the SerialPort only stores the line settings; nothing is opened at this
			// point.
			RS232CPort = new SerialPort(PortName, BaudRate, Parity, DataBits, StopBits);
			// The receive handler is attached here, before any open, so it is already in place for
			// the first reply.
			RS232CPort.DataReceived += RS232CPort_DataReceived;
			// The value is stored as given, with no lower bound applied, so 0 or a negative number
			// is kept unchanged.
			iWaitFeedbackTime = WaitFeedbackTime;
		}

		/// <summary>
		/// Reports bIsConnected. The reads neither set nor consult this flag; they test the port's
		/// IsOpen instead.
		/// </summary>
		public bool IsConnected
		{
			get { return bIsConnected; }
		}

		/// <summary>
		/// Each byte-order setting keeps BytesFormat's default until assigned. Of these, the coil
		/// reads use ReadCoilBytesFormat and the discrete-input reads use ReadInputIOBytesFormat.
		/// </summary>
		public BytesFormat ParaBytesFormat { get; set; }
		public BytesFormat WriteCoilBytesFormat { get; set; }
		public BytesFormat WriteKeepRegisterBytesFormat { get; set; }
		public BytesFormat ReadInputRegisterBytesFormat { get; set; }
		public BytesFormat ReadKeepRegisterBytesFormat { get; set; }
		public BytesFormat ReadCoilBytesFormat { get; set; }
		public BytesFormat ReadInputIOBytesFormat { get; set; }

		/// <summary>
		/// Reads one coil (0x01); a set coil arrives as 1 in the single data byte.
		/// </summary>
		public bool ReadCoilBit(byte DeviceAddress, ushort BeginAddress, ref bool Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}

				// One coil is requested, so only the start address is validated and the reply
				// carries a single data byte.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 1);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				// A null reply, or one too short to hold the address and function code, ends the
				// read with false and no log line.
				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				// The CRC is verified over the whole reply before any field is read. On a
				// mismatch, Value keeps whatever the caller passed in.
				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					// A reply with matching address and function code is a normal answer. Anything
					// else, such as a Modbus exception reply whose function byte has bit 7 set,
					// goes to AnalysisErrorCode, and the read returns false.
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						if (ReadBytes[3] == 1)
						{
							Value = true;
						}
						else
						{
							Value = false;
						}

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				// Range-check exceptions also end here, so an out-of-range address is reported as
				// a queued message and a false return rather than a thrown exception.
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// ReadDataLength counts bytes, not coils: 8 coils are requested per byte, and the returned bytes
		/// are expanded into booleans.
		/// </summary>
		public bool ReadCoilBit(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref bool[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// ReadDataLength × 8 coils must fit. For example, 100 bytes from 65000 would need
				// 800 coils, giving 65800, which throws.
				if (BeginAddress + ReadDataLength * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// The request names a coil count, so 2 bytes ask the slave for 16 coils.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// ReadDataLength bytes are copied from offset 3, matching the
						// ReadDataLength × 8 coils requested, which the slave packs into that many
						// bytes.
						Value = CConverter.ByteToBitArray(CConverter.CopyBytes(ReadBytes, ReadDataLength, 3));

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads 8 coils packed into one byte. The first coil is the lowest bit of data byte 3.
		/// </summary>
		public bool ReadCoilByte(byte DeviceAddress, ushort BeginAddress, ref byte Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// The end check adds the byte's 8 coils. A start of 65528 gives 65536 and throws;
				// 65527 passes.
				if (BeginAddress + 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// Exactly 8 coils are requested, so the reply carries one data byte.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Data byte 3 is returned as received. No byte-order setting applies to a
						// single byte.
						Value = ReadBytes[3];

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength bytes of coils, 8 coils per byte, returned as raw packed bytes.
		/// </summary>
		public bool ReadCoilByte(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref byte[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				if (BeginAddress + ReadDataLength * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// ReadDataLength × 8 coils are requested so the reply holds ReadDataLength data
				// bytes; for example, 3 bytes mean 24 coils.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// The copy starts at offset 3, past the address, function code and byte
						// count, and takes ReadDataLength bytes.
						Value = CConverter.CopyBytes(ReadBytes, ReadDataLength, 3);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads 8 coils as one signed byte.
		/// </summary>
		public bool ReadCoilByte(byte DeviceAddress, ushort BeginAddress, ref sbyte Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				if (BeginAddress + 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// This is the same 8-coil request as the unsigned byte read; only the final cast
				// differs.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// The cast reinterprets the 8 coil bits as two's complement. All coils on
						// (byte 255) reads as -1, and only the eighth coil on (byte 128) reads as
						// -128.
						Value = (sbyte)ReadBytes[3];

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength bytes of coils, each reinterpreted as a signed byte.
		/// </summary>
		public bool ReadCoilByte(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref sbyte[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				if (BeginAddress + ReadDataLength * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// Five signed bytes request 40 coils and get 5 data bytes back.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Element i is data byte 3 + i cast on its own, so it holds coils i × 8 to
						// i × 8 + 7 counted from BeginAddress, and no byte order applies.
						sbyte[] bvalue = new sbyte[ReadDataLength];
						for (int i = 0; i < ReadDataLength; i++)
						{
							bvalue[i] = (sbyte)ReadBytes[3 + i];
						}
						Value = bvalue;
						bvalue = null;

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads 16 coils, 2 data bytes, as one short in ReadCoilBytesFormat order.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref short Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// Each short needs 16 coils. Starts from 65520 upward throw; 65519 is the highest
				// start that passes.
				if (BeginAddress + 16 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 16);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Only data bytes 3 and 4 are passed on. How they are ordered into the
						// short is left to CConverter and ReadCoilBytesFormat.
						Value = CConverter.ToInt16(CConverter.CopyBytes(ReadBytes, 2, 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength values of type short from coils, 16 coils each.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref short[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// Each short takes 16 coils, so 4 shorts from address 0 request 64 coils and
				// receive 8 data bytes.
				if (BeginAddress + ReadDataLength * 2 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 2 * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Copies ReadDataLength × 2 bytes from offset 3 and splits them into
						// shorts in ReadCoilBytesFormat order.
						Value = CConverter.ToInt16Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 2), 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads 16 coils, 2 data bytes, as one ushort in ReadCoilBytesFormat order.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref ushort Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				if (BeginAddress + 16 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 16);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Decodes the same two bytes as the short overload, but unsigned, so a
						// pattern read as -1 there reads as 65535 here.
						Value = CConverter.ToUInt16(CConverter.CopyBytes(ReadBytes, 2, 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength values of type ushort from coils, 16 coils each.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ushort[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// Four ushorts starting at 65500 would need 64 coils, giving 65564, which throws.
				if (BeginAddress + ReadDataLength * 2 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 2 * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						Value = CConverter.ToUInt16Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 2), 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads 32 coils, 4 data bytes, as one int in ReadCoilBytesFormat order.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref int Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// A value spans 32 coils, so the highest start that passes is 65503.
				if (BeginAddress + 32 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 32);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Four data bytes, at indexes 3 to 6 of a 9-byte reply, form the int.
						Value = CConverter.ToInt32(CConverter.CopyBytes(ReadBytes, 4, 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength values of type int from coils, 32 coils each.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref int[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// Ten ints need 320 coils and 40 data bytes. The request states the coil count,
				// while the copy below states the byte count.
				if (BeginAddress + ReadDataLength * 4 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 4 * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						Value = CConverter.ToInt32Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 4), 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads 32 coils, 4 data bytes, as one uint in ReadCoilBytesFormat order.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref uint Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				if (BeginAddress + 32 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 32);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// Same 4 bytes as the int overload, read as unsigned, so the top coil of
						// the 32 adds 2^31 instead of making the value negative.
						Value = CConverter.ToUInt32(CConverter.CopyBytes(ReadBytes, 4, 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength values of type uint from coils, 32 coils each.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref uint[] Value)
		{
			try
			{
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// Each uint spans 32 coils, so 2 values from address 65472 reach 65536 and throw.
				if (BeginAddress + ReadDataLength * 4 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 4 * 8);
				byte[] ReadBytes = null;

				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// ReadDataLength × 4 bytes are copied for ReadDataLength uint values; for
						// example, 2 values copy 8 bytes.
						Value = CConverter.ToUInt32Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 4), 3), ReadCoilBytesFormat, 0);

						WriteBytes = null;
						ReadBytes = null;
						return true;
					}
					else
					{
						AnalysisErrorCode(ReadBytes);
						WriteBytes = null;
						ReadBytes = null;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}

	}
}
