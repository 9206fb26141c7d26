/*
 * Builds a Windows-style path from a base directory, a relative directory and a file name, and
 * wraps file-system calls so failures become ErrorBox codes rather than exceptions. The Set
 * methods trim and expand environment variables in their input, then rebuild _fullDirectory as
 * base plus relative and _fullPath as that plus the file name, so set the pieces before the
 * operations that read them. Instance operations use the stored path; static helpers take paths as
 * arguments. Every catch maps exception types to the same few codes.
 */
using System;
using System.IO;
using System.Text;
using DalmeDor.Platform.Error;
using DalmeDor.Utility;

namespace DalmeDor.Platform.FileSystem
{
	public class LongPathUri
	{
		/// <summary>
		/// _fullDirectory is normally _baseDirectory plus _relativeDirectory and _fullPath that
		/// plus _fileNameWithExt; _extension starts null rather than empty until SetFileName runs.
		/// </summary>
		private string _fullPath = "";
		private string _fullDirectory = "";
		private string _baseDirectory = "";
		private string _relativeDirectory = "";
		private string _fileNameWithExt = "";
		private string _fileName = "";
		private string _extension;

		private const int kOK = 0;

		private const int kUndefinedError = 814;
		private const int kDataLoss = 2288;
		private const int KPathTooLong = 2101;
		private const int kInvalidPath = 2100;
		private const int kUnthorizedAccess = 4;

		/// <summary>
		/// Both limits reject at or above the value, so a 260-character path or a 248-character
		/// file name already fails Exists and ValidatePath.
		/// </summary>
		public const int kMaxFullPathLength = 260;
		private const int kMaxFileNameLength = 248;

		public string FullPath => _fullPath;

		public int Length => _fullPath.Length;

		public string FullDirectory => _fullDirectory;

		public string BaseDirectory => _baseDirectory;

		public string RelativeDirectory => _relativeDirectory;

		public string FileNameWithExt => _fileNameWithExt;

		public string FileName => _fileName;

		public string Extension => _extension;

		public enum Type {
			Directory,
			File
		}

		/// <summary>
		/// Directory type appends a trailing backslash, so "C:\data" becomes "C:\data\" and an
		/// empty or null path becomes a lone backslash. File type keeps the base before the last
		/// backslash without it, so "C:\data\a.png" gives base "C:\data", unlike SetFullFilePath
		/// which keeps the backslash; no backslash gives an empty base.
		/// </summary>
		public LongPathUri(string path, Type type) {
			if (path == null) {
				path = "";
			}

			string trimmed = Environment.ExpandEnvironmentVariables(path).Trim();

			if (type == Type.Directory) {
				if (!trimmed.EndsWith("\\")) {
					trimmed += "\\";
				}

				_fullPath = _baseDirectory = trimmed;
			} else {
				SetFileName(trimmed);
				_fullPath = trimmed;
				_baseDirectory = trimmed.Substring(0, Math.Max(0, _fullPath.LastIndexOf('\\')));
			}

			_fullDirectory = _baseDirectory;
		}

		public LongPathUri() {
		}

		/// <summary>
		/// Strips one leading backslash and ensures a trailing one, so "\logs" becomes "logs\". A
		/// null argument keeps the previous base and only rebuilds the derived paths.
		/// </summary>
		public void SetBaseDirectory(string directory) {
			if (directory == null) {
				directory = "";
			} else {
				_baseDirectory = Environment.ExpandEnvironmentVariables(directory).Trim();

				if (_baseDirectory.StartsWith("\\")) {
					_baseDirectory = _baseDirectory.Substring(1);
				}

				if (!_baseDirectory.EndsWith("\\")) {
					_baseDirectory = _baseDirectory + "\\";
				}
			}

			_fullDirectory = _baseDirectory + _relativeDirectory;
			_fullPath = _fullDirectory + _fileNameWithExt;
		}

		/// <summary>
		/// Same normalization as SetBaseDirectory, but null or empty clears the part; base "C:\d\"
		/// plus "sub" gives full directory "C:\d\sub\".
		/// </summary>
		public void SetRelativeDirectory(string directory) {
			if (string.IsNullOrEmpty(directory)) {
				_relativeDirectory = "";
			} else {
				_relativeDirectory = Environment.ExpandEnvironmentVariables(directory).Trim();

				if (_relativeDirectory.StartsWith("\\")) {
					_relativeDirectory = _relativeDirectory.Substring(1);
				}

				if (!_relativeDirectory.EndsWith("\\")) {
					_relativeDirectory = _relativeDirectory + "\\";
				}
			}

			_fullDirectory = _baseDirectory + _relativeDirectory;
			_fullPath = _fullDirectory + _fileNameWithExt;
		}

		/// <summary>
		/// Replaces the whole path: the relative part is cleared and base and full directory take
		/// everything through the last backslash, so "C:\d\a.txt" gives "C:\d\"; with no backslash
		/// both become empty. _fullPath is assigned after SetFileName so the raw input wins over
		/// its rebuilt value.
		/// </summary>
		public void SetFullFilePath(string filePath) {
			if (filePath == null) {
				filePath = "";
			}

			string trimmed = Environment.ExpandEnvironmentVariables(filePath).Trim();
			SetFileName(trimmed);
			_fullPath = trimmed;
			_relativeDirectory = "";
			_baseDirectory = _fullDirectory = trimmed.Substring(0, _fullPath.LastIndexOf('\\') + 1);
		}

		/// <summary>
		/// Keeps only the last segment, so "sub\pic.jpg" gives name "pic" and extension ".jpg", and
		/// "README" gives an empty extension. _fullPath is rebuilt from the current full directory,
		/// dropping any folders passed in.
		/// </summary>
		public void SetFileName(string fileName) {
			if (fileName == null) {
				fileName = "";
				_fileNameWithExt = "";
				_fileName = "";
				_extension = "";
			} else {
				fileName = Environment.ExpandEnvironmentVariables(fileName).Trim();

				_fileNameWithExt = System.IO.Path.GetFileName(fileName);
				_fileName = System.IO.Path.GetFileNameWithoutExtension(_fileNameWithExt);
				if (System.IO.Path.HasExtension(_fileNameWithExt)) {
					_extension = System.IO.Path.GetExtension(_fileNameWithExt);
				} else {
					_extension = "";
				}
			}

			_fullPath = _fullDirectory + _fileNameWithExt;
		}

		/// <summary>
		/// Checks emptiness and length limits before touching the disk, then returns true if either
		/// a file or a directory exists at the path.
		/// </summary>
		public bool Exists() {
			if (string.IsNullOrEmpty(_fullPath)) {
				return false;
			}

			if (_fullPath.Length >= kMaxFullPathLength || _fileNameWithExt.Length >= kMaxFileNameLength) {
				return false;
			}

			return System.IO.File.Exists(_fullPath) || System.IO.Directory.Exists(_fullPath);
		}

		private delegate bool ValidateCallback();

		/// <summary>
		/// Only asks Path.GetFullPath to parse the full path; the callback never returns false, so
		/// failures here come from the guards or exceptions.
		/// </summary>
		public ErrorBox ValidatePath() {
			return ValidatePath(() => {
				System.IO.Path.GetFullPath(_fullPath);
				return true;
			});
		}

		/// <summary>
		/// Creates the full directory with any missing parents; the file name matters only for the
		/// length guard, and a non-existing result maps to kDataLoss.
		/// </summary>
		public ErrorBox CreateDirectoryRecursively() {
			return ValidatePath(() => {
				Logger.Debug("Creating directory: path=" + _fullDirectory);
				System.IO.DirectoryInfo dir = System.IO.Directory.CreateDirectory(_fullDirectory);
				return dir.Exists;
			});
		}

		/// <summary>
		/// Guards run before cb: an empty full directory or a directory or file name at the limit
		/// fails without calling it. The limit is measured on _fullDirectory, not _fullPath, so a
		/// 250-character directory plus a 20-character name passes. Exception types are compared
		/// exactly, so a FileNotFoundException, though an IOException subclass, maps to kDataLoss.
		/// </summary>
		private ErrorBox ValidatePath(ValidateCallback cb) {
			if (string.IsNullOrEmpty(_fullDirectory)) {
				Logger.Error("Empty directory found: " + _fullPath);
				return ErrorBox.Create(ErrorBox.Result.ERROR, kInvalidPath);
			}

			if (_fullDirectory.Length >= kMaxFullPathLength || _fileNameWithExt.Length >= kMaxFileNameLength) {
				Logger.Error("Path is too long: fullDirectory=" + _fullDirectory + ", fileName=" + _fileNameWithExt);
				return ErrorBox.Create(ErrorBox.Result.ERROR, KPathTooLong);
			}

			try {
				if (cb()) {
					return ErrorBox.Create(ErrorBox.Result.OK, kOK);
				} else {
					return ErrorBox.Create(ErrorBox.Result.ERROR, kDataLoss);
				}
			} catch (Exception e) {
				Logger.Error("Error occurred while validating path: message=" + e.Message + ", type=" + e.GetType());
				int errorCode;

				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
				           e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else {
					errorCode = kDataLoss;
				}

				return ErrorBox.Create(ErrorBox.Result.ERROR, errorCode);
			}
		}

		public delegate ForEachReturn ForEach(string fullFilePath);

		public delegate void ErrorCallback(ErrorBox errorBox);

		public delegate void FileOpenCallback(StreamWriter writer);

		/// <summary>
		/// Lists only files directly in the full directory. FileInfo.FullName is already rooted, so
		/// Path.Combine returns it unchanged; currentPath keeps the last path for the error log.
		/// Exceptions thrown by onForEach are also caught and reported through onError, and files
		/// already visited stay handled.
		/// </summary>
		public void GetFileList(ForEach onForEach, ErrorCallback onError) {
			if (string.IsNullOrEmpty(_fullDirectory)) {
				onError(ErrorBox.Create(ErrorBox.Result.ERROR, kInvalidPath));
				return;
			}

			string currentPath = _fullDirectory;

			try {
				System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(_fullDirectory);
				foreach (System.IO.FileInfo fileInfo in dirInfo.GetFiles()) {
					currentPath = System.IO.Path.Combine(_fullDirectory, fileInfo.FullName);
					System.IO.Path.GetFullPath(currentPath);
					if (onForEach(currentPath) == ForEachReturn.BREAK) {
						break;
					}
				}
			} catch (Exception e) {
				Logger.Error("Error occurred while validating path: message=" + e.Message + ", type=" + e.GetType() +
				             ", path=" + currentPath);
				int errorCode;
				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
				           e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else {
					errorCode = kDataLoss;
				}

				onError(ErrorBox.Create(ErrorBox.Result.ERROR, errorCode));
			}
		}

		public enum ForEachReturn {
			CONTINUE,
			BREAK
		}

		public delegate void FileReadCallback(StreamReader reader);

		/// <summary>
		/// Both streams are disposed when cb returns or throws, and exceptions from cb reach
		/// onError with the shared mapping. Encoding.UTF8 makes the writer emit a byte-order mark
		/// when it starts writing at position zero.
		/// </summary>
		public static void WriteUTF8TextFile(string fullPath, FileMode mode, FileOpenCallback cb, ErrorCallback onError) {
			if (string.IsNullOrEmpty(fullPath)) {
				onError(ErrorBox.Create(ErrorBox.Result.ERROR, kInvalidPath));
				return;
			}

			try {
				Logger.Debug("Creating file: path=" + fullPath + ", mode=" + (int)mode);
				using (FileStream fileStream = new FileStream(fullPath, mode)) {
					using (StreamWriter writer = new StreamWriter(fileStream, System.Text.Encoding.UTF8)) {
						cb(writer);
					}
				}
			} catch (Exception e) {
				Logger.Error("Error occurred while validating path: message=" + e.Message + ", type=" + e.GetType() +
				             ", path=" + fullPath);
				int errorCode;
				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
				           e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else {
					errorCode = kDataLoss;
				}

				onError(ErrorBox.Create(ErrorBox.Result.ERROR, errorCode));
			}
		}

		/// <summary>
		/// File.OpenText reads as UTF-8. Only this mapping has a FileNotFoundException branch, so a
		/// missing file gives kInvalidPath here but kDataLoss in the other methods.
		/// </summary>
		public void ReadTextFile(FileReadCallback cb, ErrorCallback onError) {
			if (string.IsNullOrEmpty(_fullPath)) {
				onError(ErrorBox.Create(ErrorBox.Result.ERROR, kInvalidPath));
				return;
			}

			try {
				Logger.Debug("Reading file: path=" + _fullPath);
				using (StreamReader reader = System.IO.File.OpenText(_fullPath)) {
					cb(reader);
				}
			} catch (Exception e) {
				Logger.Error("Error occurred while validating path: message=" + e.Message + ", type=" + e.GetType());
				int errorCode;
				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
				           e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else if (e.GetType() == typeof(FileNotFoundException)) {
					errorCode = kInvalidPath;
				} else {
					errorCode = kDataLoss;
				}

				onError(ErrorBox.Create(ErrorBox.Result.ERROR, errorCode));
			}
		}

		public delegate void SuccessCallback(string targetPath);

		/// <summary>
		/// Rejects empty paths and identical strings before touching the disk; paths that differ
		/// only in case still reach File.Copy. cb runs only after a successful copy; without
		/// overwrite, an existing destination throws IOException, mapped to kInvalidPath.
		/// </summary>
		public static void CopyTo(string originPath, string destPath, bool overwrite, SuccessCallback cb, ErrorCallback onError) {
			if (string.IsNullOrEmpty(originPath) || string.IsNullOrEmpty(destPath) || originPath == destPath) {
				Logger.Error("Error occurred while copying file, path is invalid: originPath=" + originPath + ", destPath=" +
				             destPath);
				onError(ErrorBox.Create(ErrorBox.Result.ERROR, kInvalidPath));
				return;
			}

			try {
				System.IO.File.Copy(originPath, destPath, overwrite);
				cb(destPath);
			} catch (Exception e) {
				Logger.Error("Error occurred while copying file: message=" + e.Message + ", type=" + e.GetType() +
				             ", originPath=" + originPath + ", destPath=" + destPath);
				int errorCode;
				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
				           e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else {
					errorCode = kDataLoss;
				}

				onError(ErrorBox.Create(ErrorBox.Result.ERROR, errorCode));
			}
		}

		/// <summary>
		/// A missing source returns OK rather than an error. Files are copied with overwrite on;
		/// subfolders follow only when recursively is true, and the first failing child stops the
		/// walk, leaving earlier copies in place.
		/// </summary>
		public static ErrorBox CopyDirectory(string originPath, string destPath, bool recursively) {
			try {
				DirectoryInfo dir = new DirectoryInfo(originPath);
				if (!Directory.Exists(originPath)) {
					return ErrorBox.Create(ErrorBox.Result.OK, kOK);
				}

				// Subfolders are read before destPath is created, so a destination inside the
				// source is not in this list and is not copied into itself here.
				DirectoryInfo[] dirs = dir.GetDirectories();
				if (!Directory.Exists(destPath)) {
					Directory.CreateDirectory(destPath);
				}

				foreach (var file in dir.GetFiles()) {
					var temppath = Path.Combine(destPath, file.Name);
					file.CopyTo(temppath, true);
				}

				if (recursively) {
					foreach (var subdir in dirs) {
						var error = CopyDirectory(subdir.FullName, Path.Combine(destPath, subdir.Name), recursively);
						if (error.Error != ErrorBox.Result.OK) {
							return error;
						}
					}
				}

				return ErrorBox.Create(ErrorBox.Result.OK, kOK);
			} catch (Exception e) {
				Logger.Error("Error occurred while copying file: message=" + e.Message + ", type=" + e.GetType() +
					", originPath=" + originPath + ", destPath=" + destPath);
				int errorCode;
				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
							e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else {
					errorCode = kDataLoss;
				}

				return ErrorBox.Create(ErrorBox.Result.ERROR, errorCode);
			}
		}

		public delegate void AttributeCallback(bool isDirectory);

		/// <summary>
		/// A missing path throws from GetAttributes, so onError gets kDataLoss for
		/// FileNotFoundException or kInvalidPath for DirectoryNotFoundException, and cb is not
		/// called.
		/// </summary>
		public static void IsDirectory(string fullPath, AttributeCallback cb, ErrorCallback onError) {
			try {
				bool isDirectory = System.IO.File.GetAttributes(fullPath).HasFlag(System.IO.FileAttributes.Directory);
				cb(isDirectory);
			} catch (Exception e) {
				Logger.Error("Error occurred while validating path: message=" + e.Message + ", type=" + e.GetType());
				int errorCode;

				if (e.GetType() == typeof(UnauthorizedAccessException)) {
					errorCode = kUnthorizedAccess;
				} else if (e.GetType() == typeof(IOException) || e.GetType() == typeof(ArgumentException) ||
				           e.GetType() == typeof(DirectoryNotFoundException)) {
					errorCode = kInvalidPath;
				} else if (e.GetType() == typeof(PathTooLongException)) {
					errorCode = KPathTooLong;
				} else {
					errorCode = kDataLoss;
				}

				onError(ErrorBox.Create(ErrorBox.Result.ERROR, errorCode));
			}
		}

		/// <summary>
		/// Removes one folder per call, from the relative part while it is non-empty, otherwise
		/// from the base, keeping the file name. Relative "a\b\" becomes "a\", and "a\" becomes
		/// empty; with no relative part, base "C:\d\" becomes "C:\" and "C:\" becomes empty.
		/// </summary>
		public void ExcludeLastDirectory() {
			if (string.IsNullOrEmpty(_fullPath)) {
				return;
			}

			int lastDirPos = -1;

			if (!string.IsNullOrEmpty(_relativeDirectory)) {
				lastDirPos = _relativeDirectory.TrimEnd('\\').LastIndexOf('\\');
				if (lastDirPos > 0) {
					_relativeDirectory = _relativeDirectory.Substring(0, lastDirPos) + "\\";
				} else {
					_relativeDirectory = "";
				}

				_fullDirectory = _baseDirectory + _relativeDirectory;
				_fullPath = _baseDirectory + _relativeDirectory + _fileNameWithExt;
				return;
			}

			lastDirPos = _baseDirectory.TrimEnd('\\').LastIndexOf('\\');
			if (lastDirPos > 0) {
				_baseDirectory = _baseDirectory.Substring(0, lastDirPos) + "\\";
			} else {
				_baseDirectory = "";
			}

			_fullDirectory = _baseDirectory;
			_fullPath = _baseDirectory + _fileNameWithExt;
		}
	}
}
