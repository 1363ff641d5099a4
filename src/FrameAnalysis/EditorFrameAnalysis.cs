/*
 * Groups static helpers for file work: naming constants for monitor files, human-readable byte
 * sizes, CSV export and import through DataTable, and whole-file binary and text reads and writes.
 * SaveCsv quotes fields so that LoadCsv can read back commas, quotes and line breaks inside
 * values. LoadCsv does this by rejoining physical lines while a quote is still open and then
 * splitting each record with SplitCsvLine. The FileIO writers share one pattern: an empty path
 * returns false, an existing file is deleted, and a new file is created and filled, so writes
 * replace content rather than append. No method keeps state between calls, and I/O exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using UnityEngine;

namespace FrameAnalysis {
	/// <summary>
	/// String constants for monitor status labels, the .data and .txt suffixes and the prefixes of
	/// saved file names; the other classes here do not refer to them.
	/// </summary>
	public class MonitorConst
	{
		//开始监控
		public const string StartMonitor = "开始监控";
		//监控中
		public const string Monitoring = "监控中";
		//停止监控
		public const string StopMonitor = "停止监控";
		//保存数据文件后缀
		public const string DataFileSuffix = ".data";
		//保存文本文件后缀
		public const string TextFileSuffix = ".txt";
		//log文件名是否固定，否则以时间命名
		public const string LogFilePrefix = "log_";
		//保存wifi信息文件
		public const string DeviceFilePrefix = "device_";
		//状态测试
		public const string TestFilePrefix = "test_";
		//监控数据
		public const string MonitorFilePrefix = "monitor_";
		//性能分析数据（实时处理结果）
		public const string FuncAnalysisFilePrefix = "funcAnalysis_";
		//性能分析数据（回放处理结果）
		public const string FuncCodeAnalysisFilePrefix = "funcCodeAnalysis_";
		//cpu温度数据
		public const string CpuTemperatureFilePrefix = "cpuTemperature_";
		//功耗数据
		public const string PowerConsumeFilePrefix = "powerConsume_";
	}

	/// <summary>
	/// 文件工具类
	/// </summary>
	public class FileUtility {
		/// <summary>
		/// 1024 * 1024 * 1024 still fits in an int. Dividing the long argument by these int
		/// constants uses long integer division.
		/// </summary>
		private const int GB = 1024 * 1024 * 1024;
		private const int MB = 1024 * 1024;
		private const int KB = 1024;
		/// <summary>
		/// 格式化文件大小，自动转化成KB,MB,GB格式
		/// </summary>
		public static string FormatFileSize(long fileCount) {
			// Checks run from the largest unit down, and integer division reaches 1 only once the
			// value is at least one whole unit. For example, 1536 / 1024 = 1, so 1536 is printed
			// as 1536 / 1024.0 = 1.5, rounded to two decimals, giving "1.5KB". Values below 1024,
			// zero and every negative value fall through to the plain Byte form; -2048 gives
			// "-2048Byte".
			if(fileCount / GB >= 1) {
				return Math.Round(fileCount / 1.0f / GB, 2) + "GB";
			}

			if(fileCount / MB >= 1) {
				return Math.Round( fileCount / 1.0f / MB, 2) + "MB";
			}

			if(fileCount / KB >= 1) {
				return Math.Round( fileCount / 1.0f / KB, 2) + "KB";
			}

			return fileCount + "Byte";
		}

		/// <summary>
		/// 字符串转字节
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static byte[] StringToBytes(string str) {
			// Null and the empty string both give null rather than an empty array, so callers must
			// check for null.
			if(string.IsNullOrEmpty(str)) {
				return null;
			}

			return Encoding.UTF8.GetBytes(str);
		}
	}

	public class CsvUtility {
		/// <summary>
		/// Writes the header row of column names unescaped, then one line per row in table order.
		/// The file at csvFilePath is created or truncated and written as UTF-8 with a byte order
		/// mark, and a missing parent directory is created first.
		/// </summary>
		public static void SaveCsv(DataTable dataTable, string csvFilePath) {
			FileInfo fi = new FileInfo(csvFilePath);
			if(!fi.Directory.Exists) {
				fi.Directory.Create();
			}

			FileStream fs = new FileStream(csvFilePath,System.IO.FileMode.Create, System.IO.FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
			string data = "";

			//写出列名称
			for(int i = 0; i < dataTable.Columns.Count; i++) {
				data += dataTable.Columns[i].ColumnName.ToString();
				if(i < dataTable.Columns.Count - 1) {
					data += ",";
				}
			}
			sw.WriteLine(data);

			//写出各行数据
			for(int i = 0; i < dataTable.Rows.Count; i++) {
				data = "";
				for(int j = 0; j < dataTable.Columns.Count; j++) {

					// Each value goes through ToString, so a DBNull cell becomes an empty field.
					string str = dataTable.Rows[i][j].ToString();
					str = str.Replace("\"", "\"\"");//替换英文冒号 英文冒号需要换成两个冒号
					// Quotes are doubled before this check, so He said "hi" is written as "He said
					// ""hi""" with outer quotes added, and a,b becomes "a,b". Values with no
					// comma, quote, CR or LF are written unchanged.
					if(str.Contains(',') || str.Contains('"')
					              || str.Contains('\r') || str.Contains('\n')) //含逗号 冒号 换行符的需要放到引号中
					{
						str = string.Format("\"{0}\"", str);
					}

					data += str;
					if(j < dataTable.Columns.Count - 1) {
						data += ",";
					}
				}
				sw.WriteLine(data);
			}

			// Closing the writer flushes its buffered text into the stream before the stream
			// itself is closed.
			sw.Close();
			fs.Close();
			sw.Dispose();
			fs.Dispose();

			Debug.Log("CSV文件保存成功！");
		}

		/// <summary>
		/// CSV文件加载成DataTable
		/// </summary>
		/// <param name="strFilePath">路径</param>
		/// <returns></returns>
		public static DataTable LoadCsv(string strFilePath) {
			// Builds a DataTable whose columns come from the first line, split on every comma with
			// no quote handling. Every remaining record becomes a row of string values. An empty
			// file gives a table with no columns and no rows, and a missing file throws from the
			// FileStream constructor.
			Encoding encoding = Encoding.ASCII;
			DataTable dt = new DataTable();
			FileStream fs = new FileStream(strFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			StreamReader reader = new StreamReader(fs, encoding);

			//CSV文本的第一行作为构建Column列信息

			string strLine = "";
			string[] dataValue = null; //按行读取数据值
			string[] colName = null; //存储列明

			int columns = 0;

			bool isFirstLine = true;

			while((strLine = reader.ReadLine()) != null) {
				if(isFirstLine) {
					colName = strLine.Split(',');
					isFirstLine = false;

					columns = colName.Length;

					//添加DataTable列标题
					for(int i = 0; i < columns; i++) {
						DataColumn colum = new DataColumn(colName[i]);
						dt.Columns.Add(colum);
					}
				}
				else {
					string nextLine;
					// A record may span physical lines. An even number of parts from Split('"')
					// means an odd count of quote characters, so a quoted field is still open and
					// the next line is appended after a \n. For example, 1,"a followed by b"
					// becomes 1,"a\nb", which has two quotes and stops the loop. A line ending
					// inside the field comes back as \n even if the file had \r\n.
					while(strLine.Split('"').Length % 2 == 0 && (nextLine = reader.ReadLine()) != null) {
						strLine += "\n" + nextLine;
					}
					dataValue = SplitCsvLine(strLine);
					DataRow dataRow = dt.NewRow();
					// Only the first columns values are copied: extra fields are dropped, and a
					// record with fewer fields than the header throws IndexOutOfRangeException.
					for(int j = 0; j < columns; j++) {
						dataRow[j] = dataValue[j];
					}

					dt.Rows.Add(dataRow);
				}
			}

			// dataValue is set only once a data row has been read, so a header-only file skips
			// sorting. The sort applies to DefaultView alone; dt.Rows keep file order.
			if(dataValue != null && dataValue.Length > 0) {
				dt.DefaultView.Sort = colName[0] + " asc"; //默认按照第一个字段进行排序
			}


			reader.Close();
			fs.Close();
			reader.Dispose();
			fs.Dispose();
			return dt;
		}

		/// <summary>
		/// Splits one logical record into fields. Inside quotes, a doubled quote yields one literal
		/// quote and a lone quote closes the quoting. Outside quotes, a quote opens quoting
		/// anywhere in a field and is not kept, and a comma ends the field. For example,
		/// x,"a,b","c""d" gives x, then a,b, then c"d. The last field is always added, so an empty
		/// line gives one empty field and a line ending in a comma gets a trailing empty field.
		/// </summary>
		private static string[] SplitCsvLine(string line) {
			List<string> fields = new List<string>();
			StringBuilder sb = new StringBuilder();
			bool inQuotes = false;
			for(int i = 0; i < line.Length; i++) {
				char c = line[i];
				if(inQuotes) {
					if(c == '"') {
						if(i + 1 < line.Length && line[i + 1] == '"') {
							sb.Append('"');
							i++;
						}
						else {
							inQuotes = false;
						}
					}
					else {
						sb.Append(c);
					}
				}
				else if(c == '"') {
					inQuotes = true;
				}
				else if(c == ',') {
					fields.Add(sb.ToString());
					// Resetting Length lets the same builder collect the next field.
					sb.Length = 0;
				}
				else {
					sb.Append(c);
				}
			}
			fields.Add(sb.ToString());
			return fields.ToArray();
		}
	}

	public class FileIO {
		/// <summary>
		/// 清空日志 如果存在，先删除再创建，并且清空文件夹下的所有子文件
		/// </summary>
		/// <param name="directoryPath"></param>
		/// <returns></returns>
		public static bool ClearDirectory(string directoryPath) {
			// Deletes the directory with all its contents, then recreates it empty. A directory
			// that did not exist is simply created, and false is returned only for a null or empty
			// path.
			if(string.IsNullOrEmpty(directoryPath)) {
				return false;
			}

			if(Directory.Exists(directoryPath)) {
				Directory.Delete(directoryPath,true);
			}

			//目录已经删除,创建目录
			Directory.CreateDirectory(directoryPath);

			return true;
		}

		#region 通用基类读写函数
		/// <summary>
		/// 写define已经持有的数据
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <param name="write">数据池</param>
		/// <returns></returns>
		public static bool WriteData(string filePath, EngineData.IBinarySerializable write) {
			// Serialization is left entirely to write.Write; this method only supplies a
			// BinaryWriter over a newly created file. It returns true whenever no exception is
			// thrown.
			if(string.IsNullOrEmpty(filePath)) {
				return false;
			}

			//如果文件已经存在，先删除文件
			if(File.Exists(filePath)) {
				File.Delete(filePath);
			}

			//创建文件
			using(FileStream fileStream = new FileStream(filePath, FileMode.Create)) {
				using(BinaryWriter bw = new BinaryWriter(fileStream)) {
					write.Write(bw);
					bw.Flush();
					bw.Close();
				}
				fileStream.Close();
			}

			return true;
		}

		/// <summary>
		/// 读取数据文件并持有在define中
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <param name="define">数据池</param>
		/// <returns></returns>
		public static bool ReadData(string filePath, ref EngineData.IBinarySerializable define) {
			// define is passed by ref, but only define.Read is called on the existing object, so
			// the caller's instance is filled in place and never replaced. A missing file throws
			// FileNotFoundException because of FileMode.Open.
			if(string.IsNullOrEmpty(filePath)) {
				return false;
			}

			using(FileStream fileStream = new FileStream(filePath, FileMode.Open)) {
				using(BinaryReader br = new BinaryReader(fileStream)) {
					define.Read(br);
					br.Close();
				}
				fileStream.Close();
			}

			return true;
		}
		#endregion


		#region 文本数据读写函数
		/// <summary>
		/// 保存基础数据
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <param name="buffer">数据文本</param>
		/// <returns></returns>
		public static bool SaveBytes(string filePath, byte[] buffer) {
			if(string.IsNullOrEmpty(filePath)) {
				return false;
			}

			//如果文件已经存在，先删除文件
			if(File.Exists(filePath)) {
				File.Delete(filePath);
			}

			//创建文件
			using(Stream fileStream = new FileInfo(filePath).Create()) {
				// A null buffer throws here, after any old file has been deleted and a new empty
				// one created.
				fileStream.Write(buffer, 0, buffer.Length);
				fileStream.Flush();
				fileStream.Close();
			}

			return true;
		}


		/// <summary>
		/// 保存文本数据
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <param name="buffer">数据文本</param>
		/// <returns></returns>
		public static bool SaveText(string filePath, string buffer) {
			// Uses Encoding.Default, the same encoding ReadText reads with; what it maps to
			// depends on the runtime.
			return SaveText(filePath, buffer, Encoding.Default);
		}

		/// <summary>
		/// 保存文本数据
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <param name="buffer">数据文本</param>
		/// <param name="encoding">默认编码方式</param>
		/// <returns></returns>
		public static bool SaveText(string filePath,string buffer,Encoding encoding) {
			if(string.IsNullOrEmpty(filePath)) {
				return false;
			}

			//如果文件已经存在，先删除文件
			if(File.Exists(filePath)) {
				File.Delete(filePath);
			}

			//创建文件
			using(FileStream fileStream = new FileStream(filePath,System.IO.FileMode.Create)) {
				// Encoding.GetBytes emits no byte order mark, so the file holds only the encoded
				// text. A null buffer throws ArgumentNullException here.
				byte[] tbuffer = encoding.GetBytes(buffer);
				fileStream.Write(tbuffer,0,tbuffer.Length);
				fileStream.Flush();
				fileStream.Close();
			}

			return true;
		}


		/// <summary>
		/// 读取文本文件中内容
		/// </summary>
		/// <param name="filePath">文件路径</param>
		/// <returns></returns>
		public static string ReadText(string filePath) {
			// Rebuilds the text line by line, so CR, LF and CRLF endings all come back as
			// Environment.NewLine. A newline is added after the last line even if the file had
			// none. A missing file throws, and an empty file gives an empty string.
			StringBuilder strContent = new StringBuilder ();

			using(StreamReader streamRead = new StreamReader(filePath,Encoding.Default)) {
				string content;
				while((content = streamRead.ReadLine()) != null) {
					strContent.AppendLine(content);
				}
				streamRead.Close();
			}

			return strContent.ToString();
		}

		/// <summary>
		/// 替换文件中字符串
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="oldStr"></param>
		/// <param name="newStr"></param>
		public static void ReplaceInFile(string filePath,string oldStr,string newStr) {
			// Does nothing for an empty path or a missing file. The file is rewritten whole by
			// File.WriteAllText, which writes UTF-8 without a byte order mark. An empty oldStr
			// makes string.Replace throw ArgumentException.
			if(string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) {
				return;
			}

			string content = File.ReadAllText(filePath);
			content = content.Replace(oldStr,newStr);
			File.WriteAllText(filePath,content);
		}

		/// <summary>
		/// 替换文件中字符串
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="repStr"></param>
		/// <param name="oldStrs"></param>
		public static void ReplaceAllInFile(string filePath,string repStr,params string[] oldStrs) {
			if(string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) {
				return;
			}

			string content = File.ReadAllText(filePath);
			// Replacements run in array order on the already-replaced text. With oldStrs ab and a
			// and repStr x, aab becomes ax and then xx. An empty entry makes string.Replace throw.
			for(int i = 0; i < oldStrs.Length; ++i) {
				content = content.Replace(oldStrs[i],repStr);
			}

			File.WriteAllText(filePath,content);
		}
		#endregion
	}
}
