/*
 * Reads coils (function 0x01) as 32- and 64-bit values, and discrete inputs (function 0x02) as
 * bits, bytes and 16/32-bit integers. Each method follows the same path: it returns false if the
 * serial port is not open, checks the address range, and builds a request with PackReadCmd. It
 * then sends the request and waits for the reply through WriteAndReadBytes, verifies the CRC, and
 * confirms that the reply echoes the request's slave address and function code. Only then does it
 * decode the data starting at reply index 3. Multi-byte values are ordered by ReadCoilBytesFormat
 * for coils and ReadInputIOBytesFormat for inputs. Any exception is queued through Enqueue and
 * becomes a false return, and Value is assigned only on success.
 */
using Converter;
using Converter.Modbus;
using System;
using System.IO.Ports;

namespace ModbusComm
{
	public sealed partial class CModbusRTU : IModbusComm
	{
		/// <summary>
		/// Reads 32 consecutive coils, which arrive as the 4 data bytes of a 0x01 reply, and
		/// decodes them as a float in ReadCoilBytesFormat order. It is private, so only members of
		/// the class can call it.
		/// </summary>
		private bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref float Value)
		{
			try
			{
				// A missing or closed port returns false at once, with no log entry and Value
				// unchanged.
				if ((RS232CPort == null) || (!RS232CPort.IsOpen))
				{
					return false;
				}

				if ((BeginAddress < 0) || (BeginAddress > 0xFFFF))
				{
					throw new Exception("起始地址的值不正确，有效值范围：0~65535(位)");
				}
				// The sum is computed as an int, so it cannot wrap. For BeginAddress 65510 the
				// test sees 65542 and throws, and the catch below turns that into a logged false
				// return.
				if (BeginAddress + 32 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// The request asks for 32 coils because a float takes 4 bytes of 8 coils each.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 32);
				byte[] ReadBytes = null;

				// WriteAndReadBytes sends the frame and hands back the slave's reply. The request
				// buffer is kept so its first two bytes can be compared with the reply.
				ReadBytes = WriteAndReadBytes(WriteBytes, DeviceAddress);

				// A null reply, or one too short to hold the address and function code, ends the
				// read with false and writes no log line.
				if ((ReadBytes == null) || (ReadBytes.Length < 2))
				{
					return false;
				}

				// The CRC is checked before any field of the reply is used. A mismatch is logged
				// only when bSaveReceivedStringToLog is set; otherwise the read fails silently.
				if (!CheckCRCOfReceivedData(ReadBytes))
				{
					if (bSaveReceivedStringToLog) Enqueue("错误 - 收到字节进行CRC校验时，收到的CRC码和计算的CRC码不匹配");
					WriteBytes = null;
					ReadBytes = null;
					return false;
				}
				else
				{
					// Bytes 0 and 1 are the slave address and function code. A normal reply
					// repeats both from the request. A Modbus exception reply carries the function
					// code with its high bit set, so it fails this test and is handed to
					// AnalysisErrorCode.
					if ((ReadBytes[0] == WriteBytes[0]) && (ReadBytes[1] == WriteBytes[1]))
					{
						// A normal 0x01 reply is laid out as address, function, byte count, data,
						// then CRC. Here the 4 data bytes sit at indexes 3 to 6 of a 9-byte frame,
						// so 4 bytes are copied from offset 3.
						Value = CConverter.ToFloat(CConverter.CopyBytes(ReadBytes, 4, 3), ReadCoilBytesFormat, 0);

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
				// Exceptions from the range checks and from decoding end here. Their message and
				// stack trace are queued and false is returned, so callers never see an exception
				// from this method.
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Reads ReadDataLength floats from coils. ReadDataLength counts values, not coils or
		/// bytes.
		/// </summary>
		private bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref float[] Value)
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
				// Each float needs 4 × 8 = 32 coils. Ten floats from address 100 span 320 coils
				// and pass the check (100 + 320 = 420), while a start of 65300 with the same count
				// gives 65620 and throws.
				if (BeginAddress + ReadDataLength * 4 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				// PackReadCmd is given the coil count, 32 per float, while the copy below is given
				// the byte count, 4 per float.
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
						// Copies ReadDataLength × 4 data bytes from offset 3 and splits them into
						// floats in ReadCoilBytesFormat order. Ten floats take 40 bytes.
						Value = CConverter.ToFloatArray(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 4), 3), ReadCoilBytesFormat, 0);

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
		/// Reads 64 coils, 8 data bytes, as one double in ReadCoilBytesFormat order. Like the float
		/// overloads, it is private.
		/// </summary>
		private bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref double Value)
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
				// The highest start that passes is 65471, because 65471 + 64 = 65535 is not above
				// the limit.
				if (BeginAddress + 64 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 64);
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
						// The 64 coils arrive as 8 data bytes at indexes 3 to 10 of a 13-byte
						// reply.
						Value = CConverter.ToDouble(CConverter.CopyBytes(ReadBytes, 8, 3), ReadCoilBytesFormat, 0);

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
		/// Reads ReadDataLength doubles, each built from 64 coils.
		/// </summary>
		private bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref double[] Value)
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
				// The coils needed are count × 8 bytes × 8 bits, so 3 doubles need 192 coils and
				// 24 data bytes.
				if (BeginAddress + ReadDataLength * 8 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 8 * 8);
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
						// The copy length is the byte count ReadDataLength × 8, which is 24 for 3
						// doubles, taken from offset 3.
						Value = CConverter.ToDoubleArray(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 8), 3), ReadCoilBytesFormat, 0);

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
		/// Reads 64 coils as one signed 64-bit integer. Unlike the float and double overloads, this
		/// one is public.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref long Value)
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
				if (BeginAddress + 64 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 64);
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
						// It copies the same 8 bytes from offset 3 as the double read; only the
						// CConverter decoder differs.
						Value = CConverter.ToInt64(CConverter.CopyBytes(ReadBytes, 8, 3), ReadCoilBytesFormat, 0);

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
		/// Array form of the 64-bit signed read: ReadDataLength values of 64 coils and 8 data bytes
		/// each.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref long[] Value)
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
				// Two values from address 65400 would need 128 coils, giving 65528, and pass;
				// three would give 65592 and throw.
				if (BeginAddress + ReadDataLength * 8 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 8 * 8);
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
						Value = CConverter.ToInt64Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 8), 3), ReadCoilBytesFormat, 0);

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
		/// Reads 64 coils as one unsigned 64-bit integer. It decodes the same 8 data bytes as the
		/// signed form, so only values with the top bit set read differently.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ref ulong Value)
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
				if (BeginAddress + 64 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, 64);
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
						Value = CConverter.ToUInt64(CConverter.CopyBytes(ReadBytes, 8, 3), ReadCoilBytesFormat, 0);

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
		/// Reads ReadDataLength unsigned 64-bit values of 64 coils each. For example, 2 values
		/// request 128 coils and copy 16 data bytes.
		/// </summary>
		public bool ReadCoilWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ulong[] Value)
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
				if (BeginAddress + ReadDataLength * 8 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Coil_Status, BeginAddress, ReadDataLength * 8 * 8);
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
						Value = CConverter.ToUInt64Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 8), 3), ReadCoilBytesFormat, 0);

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
		/// Reads one discrete input with function 0x02. The frame handling matches the coil reads;
		/// only the function code in the request differs.
		/// </summary>
		public bool ReadInputBit(byte DeviceAddress, ushort BeginAddress, ref bool Value)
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

				// Only one input is requested, so no end-of-range check is made beyond the start
				// address itself.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, 1);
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
						// With a single input requested, the lone data byte at index 3 is 1 when
						// the input is on. Any other value yields false.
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
				Enqueue(ex.Message + "  " + ex.StackTrace);
				if (ShowMessageDialog)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// ReadDataLength counts bytes of inputs. Eight inputs are requested per byte, and the
		/// packed bytes are expanded into booleans by ByteToBitArray.
		/// </summary>
		public bool ReadInputBit(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref bool[] Value)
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
				// For 4 bytes from address 200, the request covers 32 inputs, addresses 200 to
				// 231.
				if (BeginAddress + ReadDataLength * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, ReadDataLength * 8);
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
						// ReadDataLength × 8 inputs the slave packs into that many bytes.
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
		/// Reads 8 discrete inputs packed into one byte and returns data byte 3 unconverted. No
		/// byte-order setting applies to a single byte.
		/// </summary>
		public bool ReadInputByte(byte DeviceAddress, ushort BeginAddress, ref byte Value)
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
				// A start of 65528 gives 65536 and throws; 65527 is the highest start that passes.
				if (BeginAddress + 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, 8);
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
		/// Returns ReadDataLength raw bytes of inputs, 8 inputs per byte, copied from offset 3 of
		/// the reply.
		/// </summary>
		public bool ReadInputByte(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref byte[] Value)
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

				// Three bytes request 24 inputs, so the reply carries exactly 3 data bytes.
				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, ReadDataLength * 8);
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
		/// Reads 8 inputs and reinterprets the packed byte as signed. All inputs on (byte 255)
		/// reads as -1, and only the eighth input on (byte 128) reads as -128.
		/// </summary>
		public bool ReadInputByte(byte DeviceAddress, ushort BeginAddress, ref sbyte Value)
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

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, 8);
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
		/// Array form of the signed-byte read. Each data byte is cast on its own, so no byte order
		/// is involved.
		/// </summary>
		public bool ReadInputByte(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref sbyte[] Value)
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

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, ReadDataLength * 8);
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
						// The result is sized from ReadDataLength, and element i is taken from
						// reply index 3 + i, so it covers inputs i × 8 to i × 8 + 7 counted from
						// BeginAddress.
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
		/// Reads 16 discrete inputs, 2 data bytes, as a short in ReadInputIOBytesFormat order.
		/// </summary>
		public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ref short Value)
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

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, 16);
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
						// short is left to CConverter and ReadInputIOBytesFormat.
						Value = CConverter.ToInt16(CConverter.CopyBytes(ReadBytes, 2, 3), ReadInputIOBytesFormat, 0);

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
		/// Reads ReadDataLength shorts from inputs, 16 inputs each. Five shorts request 80 inputs
		/// and copy 10 data bytes.
		/// </summary>
		public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref short[] Value)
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
				if (BeginAddress + ReadDataLength * 2 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, ReadDataLength * 2 * 8);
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
						// The copy length is ReadDataLength × 2 bytes, taken from offset 3, which
						// is twice the value count.
						Value = CConverter.ToInt16Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 2), 3), ReadInputIOBytesFormat, 0);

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
		/// Unsigned counterpart of the 16-input read. It decodes the same 2 data bytes, so a
		/// pattern read as -1 by the short overload reads as 65535 here.
		/// </summary>
		public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ref ushort Value)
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

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, 16);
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
						Value = CConverter.ToUInt16(CConverter.CopyBytes(ReadBytes, 2, 3), ReadInputIOBytesFormat, 0);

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
		/// Reads ReadDataLength ushorts of 16 inputs and 2 data bytes each, ordered by
		/// ReadInputIOBytesFormat.
		/// </summary>
		public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ushort ReadDataLength, ref ushort[] Value)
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
				// Four values from 65500 would need 64 inputs, giving 65564, and throw before
				// anything is sent.
				if (BeginAddress + ReadDataLength * 2 * 8 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, ReadDataLength * 2 * 8);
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
						Value = CConverter.ToUInt16Array(CConverter.CopyBytes(ReadBytes, (uint)(ReadDataLength * 2), 3), ReadInputIOBytesFormat, 0);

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
		/// Reads 32 inputs as one int, from 4 data bytes at indexes 3 to 6, in
		/// ReadInputIOBytesFormat order.
		/// </summary>
		public bool ReadInputWord(byte DeviceAddress, ushort BeginAddress, ref int Value)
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
				// The check uses the full 32-input span. A start of 65504 or more throws; 65503 is
				// the highest start that passes.
				if (BeginAddress + 32 > 0xFFFF)
				{
					throw new Exception("读取地址超出范围，正确寻址范围：0~65535(位)");
				}

				byte[] WriteBytes = PackReadCmd(DeviceAddress, ModbusFuncCode.Read_Input_Status, BeginAddress, 32);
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
						// This is the same layout as the 32-coil int read, except that the byte
						// order comes from the input setting rather than the coil setting.
						Value = CConverter.ToInt32(CConverter.CopyBytes(ReadBytes, 4, 3), ReadInputIOBytesFormat, 0);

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
