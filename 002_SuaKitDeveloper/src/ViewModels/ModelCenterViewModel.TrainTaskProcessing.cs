/*
 * Runs one training job from start to finish for the current task item, turning its engine
 * messages into model records, UI progress and task-list moves. Before polling, the first entry of
 * the task's model list is filled from the task settings. The loop then reads JSON messages from
 * the job manager, switches on their TRAINNING_STAT value, and appends a new model record for each
 * further MODELSAVE. Progress and status-log updates go through the WPF dispatcher. After the
 * loop, the final job state decides whether the task fails or its models are added to the matching
 * project, and whether a connected after-evaluation task is queued or closed, with a lock-guarded
 * counter tracking reserved after-evaluations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using TalmeVo;
using TalmeVo.Localization;
using CyteVel;
using CyteVel.Dialogs;
using CyteVel.Properties;
using CyteVel.Dialogs;
using CyteVel.ViewModels.Base;
using CyteVel.Views;
using DalmeDor;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.Task;
using DalmeDor.Model.Train;
using DalmeDor.Utility;

namespace CyteVel.ViewModels
{
	public partial class ModelCenterViewModel : BaseViewModel
	{
		/// <summary>
		/// Runs until the job reports ABORTED, or until no message is pending and the job is
		/// COMPLETED or STOPPED. It reads TaskItem throughout, so TaskItem, its Header and
		/// CurrentJob must be set before the call and keep pointing at this job while it runs.
		/// </summary>
		private async Task ProcessTrainTaskItem(ProjectUnitViewModel changedPjt)
		{
			string jobProcessInfo = this.TaskItem.Header.ProcessType.ToString() +
			                        " Processing Start! " +
			                        string.Format("Project Name = '{0}', JobID = '{1}'", this.TaskItem.Header.ProjectName,
				                        this.TaskItem.CurrentJob.GetJobID());
			Logger.Info(GetConsoleOrLogFormatMessage("TrainTaskProcessing", jobProcessInfo));
			
			
			string prjName = this.TaskItem.Header.ProjectName;
			// The error counter only rises for messages whose TRAINNING_STAT does not name a
			// TrainStateTypes member; a stop is requested once it reaches this limit of 10.
			int _maxErrCount = 10;
			int _currentErrCount = 0;
			long _currentProgress = 0;
			long _maxProgress = 100;
			string processMessage = string.Empty;
			NetworkSizeModes mode = this.TaskItem.Header.TrainNetSizeMode;
			string modeString = this.TaskItem.Header.TrainNetSizeString;
			// This is the task's own list, so every entry filled or appended below is visible
			// through TaskItem.TrainModels. Index 0 must exist: it receives the settings before
			// any message arrives and holds the first saved model.
			List<TrainDataModel> _trainModels = this.TaskItem.TrainModels;
			_trainModels[0].TrainAugmentation =
				this.TaskItem.AugmentationSetting.Clone() as AugDataModel;
			_trainModels[0].TrainParameter = this.TaskItem.ParameterSetting.Clone() as BaseTrainParamModel;
			// The class list becomes a new collection of cloned items, so the model record does
			// not share the settings list instance with the task.
			_trainModels[0].RefenceClassList = new ObservableCollection<ClassModel>(this.TaskItem.ClassesSetting.ConvertAll<ClassModel>(c => c.Clone() as ClassModel));
			_trainModels[0].AfterAfterEvaluateSetting = this.TaskItem?.AfterEvaluateSetting;
			_trainModels[0].ModelMemo = this.TaskItem.ModelMemo;
			_trainModels[0].TrainNetSizeMode = mode;
			_trainModels[0].TrainNetSizeString = modeString;

			Job currentTrainJob = this.TaskItem.CurrentJob;
			long jobId = -1;
			// Counts accepted MODELSAVE messages and doubles as a 1-based index into _trainModels:
			// the n-th save writes to entry n - 1.
			int _saveModelCnt = 0;
			jobId = this.TaskItem.CurrentJob.GetJobID();
			bool isValideTrainModel = false;

			// Set here so a remaining-time estimate exists even if no START arrives; START resets
			// it so the estimate is measured from the engine's own start.
			this.TaskItem.Header.StartTime = DateTime.Now;
			// There is no wait between polls; when nothing is pending the loop goes straight back
			// to reading the job state.
			while (true)
			{
				JobState state = currentTrainJob.GetJobState();
				// ABORTED ends polling at once, even with messages still queued; the abort message
				// is read after the loop instead.
				if (state == JobState.ABORTED) { break; }

				Message message = JobManager.GetJobMessage((int) jobId);
				// A finished job still drains its queue, because polling only stops once COMPLETED
				// or STOPPED coincides with an empty message, so a final MODELSAVE or END is not
				// lost.
				if (message.isEmpty() && (state == JobState.COMPLETED || state == JobState.STOPPED)) { break; }
				if (message.isEmpty()) { continue; }
				string json = message.GetData();
				// A non-empty message whose data is null or empty is skipped with a console note
				// at the bottom of the loop.
				if (string.IsNullOrEmpty(json).Equals(false))
				{

					Console.WriteLine($"Train json data is '{json}'");

					// Each message is one JSON object; the fields read below depend on which state
					// it reports.
					JObject jObject = JObject.Parse(json);

					string state_str = jObject.Value<string>("TRAINNING_STAT");

					// This Enum.TryParse overload is case-sensitive and also accepts numeric
					// strings, so "run" or a missing field counts as an error while a number
					// passes.
					if (Enum.TryParse(state_str, out TrainStateTypes trainState).Equals(false))
					{
						_currentErrCount++;
						Logger.Error(
							$"Error count '{_currentErrCount}' of '{_maxErrCount}' is train json data parsing! Message to '{state_str}'");
						// The counter is never reset, so after the tenth bad message every further
						// bad one sends another stop request; polling continues until the job
						// state ends the loop.
						if (_currentErrCount >= _maxErrCount)
						{
							Status retStopTrain = JobManager.StopRequest((int) jobId);
							if (retStopTrain.Equals(Status.SUCCESS))
							{
								Logger.Error(
									$"Max error count('{_maxErrCount}') has been exceeded and the '{prjName}' job(ID = '{jobId}') aborted success!");
							}
							else
							{
								Logger.Error(
									$"Max error count('{_maxErrCount}') has been exceeded and the '{prjName}' job(ID = '{jobId}') aborted '{retStopTrain}'!");
							}
							continue;
						}

						continue;
					}

					// Each case updates the model record or the progress variables; the progress
					// block after the switch runs for every parsed message, whatever its state.
					switch (trainState)
					{
						case TrainStateTypes.START:
							this.TaskItem.Header.State = TaskProcessStates.Running;
							// Restarting the clock on START keeps time spent before the engine
							// began out of the remaining-time estimate.
							this.TaskItem.Header.StartTime = DateTime.Now;
							string startMessage = "TRAIN MESSAGE: START";
							Logger.Info(startMessage);
							Console.WriteLine(startMessage);
							// StatusLogText is raised by name because _StatusLogText is appended
							// in place. On the UI thread the update runs directly; otherwise
							// Invoke blocks this loop until the UI thread has applied it.
							if (Application.Current.Dispatcher.CheckAccess())
							{
								this.TaskItem.Header._StatusLogText.Append(string.Format("[{0}] Start Learning",
									DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
								this.TaskItem.Header.RaisePropertyChanged("StatusLogText");
							}
							else
							{
								Application.Current.Dispatcher.Invoke(() =>
								{
									this.TaskItem.Header._StatusLogText.Append(string.Format("[{0}] Start Learning",
										DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
									this.TaskItem.Header.RaisePropertyChanged("StatusLogText");
								});
							}

							break;
						case TrainStateTypes.END:
							string endMessage = "TRAIN MESSAGE: END";
							Logger.Info(endMessage);
							Console.WriteLine(endMessage);
							// END forces 100 of 100, so the progress block shows exactly 100
							// percent even if the last RUN message reported less.
							_maxProgress = 100;
							_currentProgress = 100;
							break;
						case TrainStateTypes.RUN:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "RUN"));
							string itEr = jObject.Value<string>("iteration");
							string totItEr = jObject.Value<string>("totalIteration");
							// Int64.Parse throws on a missing or non-numeric field, and the
							// exception leaves this method. Example: iteration "250" with
							// totalIteration "1000" gives 25 percent below.
							_maxProgress = Int64.Parse(totItEr);
							_currentProgress = Int64.Parse(itEr);
							break;
						case TrainStateTypes.CHECKPOINT:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "CHECKPOINT"));
							string currentValidationLoss = jObject.Value<string>("currentValiLoss");
							string currentEpoch = jObject.Value<string>("currentEpoch");
							string minEpoch = jObject.Value<string>("minEpoch");
							string minValidationLoss = jObject.Value<string>("minValiLoss");
							double loss, epoch, bestEpoch, bestLoss;
							// A loss or epoch that fails to parse is not added to the model
							// history, but the chart point below still uses 0.0 for it, so the
							// chart can hold points the history lacks.
							bool lossResult = Double.TryParse(currentValidationLoss, out loss);

							if (lossResult)
							{
								_trainModels[0].LossData.Add(loss);
							}
							else
							{
								loss = 0.0;
							}

							bool epochResult = Double.TryParse(currentEpoch, out epoch);

							if (epochResult)
							{
								_trainModels[0].EpochData.Add(epoch);
							}
							else
							{
								epoch = 0.0;
							}

							// When minEpoch or minValiLoss fails to parse, TryParse leaves the out
							// value at 0, which the status log prints, while the model keeps its
							// previous best value.
							var isBestEpochSuccess = double.TryParse(minEpoch, out bestEpoch);
							if (isBestEpochSuccess)
							{
								_trainModels[0].BestEpoch = bestEpoch;
							}

							var isBestLossSuccess = double.TryParse(minValidationLoss, out bestLoss);
							if (isBestLossSuccess)
							{
								_trainModels[0].BestLoss = bestLoss;
							}

							// Datas receives OxyPlot points with epoch as X and loss as Y; like
							// the log, it is changed on the UI thread.
							if (Application.Current.Dispatcher.CheckAccess())
							{
								this.TaskItem.Header.Datas.Add(new DataPoint(epoch, loss));
								this.TaskItem.Header._StatusLogText.Append(
									$"{Environment.NewLine}" +
									$"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] epoch:  {epoch:F3}, loss:  {loss:F3}, best_epoch:  {bestEpoch:F3}, best_loss:  {bestLoss:F3}");
								this.TaskItem.Header.RaisePropertyChanged("StatusLogText");
							}
							else
							{
								Application.Current.Dispatcher.Invoke(() =>
								{
									this.TaskItem.Header.Datas.Add(new DataPoint(epoch, loss));
									this.TaskItem.Header._StatusLogText.Append(
										$"{Environment.NewLine}" +
										$"[{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}] epoch:  {epoch:F3}, loss:  {loss:F3}, best_epoch:  {bestEpoch:F3}, best_loss:  {bestLoss:F3}");
									this.TaskItem.Header.RaisePropertyChanged("StatusLogText");
								});
							}

							break;
						case TrainStateTypes.MODELSAVE:
							// For a train-then-evaluate task each MODELSAVE reserves one
							// after-evaluation under the shared lock. A negative count is reset to
							// 0 first, so the increment starts from a valid value.
							if (this.TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
							{
								Object thisLock = _IsReservedProcessingAfterEvaluateSyncObj;
								lock (thisLock)
								{
									if (_IsReservedProcessingAfterEvaluateCount < 0)
									{
										_IsReservedProcessingAfterEvaluateCount = 0;
									}

									_IsReservedProcessingAfterEvaluateCount += 1;
									_IsReservedProcessingAfterEvaluate = true;
								}
							}

							// A task already marked Fail records nothing for this model and clears
							// isValideTrainModel, so this save cannot be the reason to queue the
							// after-evaluation.
							if (this.TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate
							    && this.TaskItem.Header.State == TaskProcessStates.Fail)
							{
								isValideTrainModel = false;
							}
							else
							{
								_saveModelCnt++;

								Logger.Info($"TRAIN MESSAGE: MODELSAVE Count : {_saveModelCnt}");
								// Entry 0 serves the first save, so from the second save on a new
								// record is appended. Example: on the third save _saveModelCnt
								// becomes 3, a third entry is added, and index 2 is filled below.
								if (_saveModelCnt > 1)   // 현재 저장할 모델의 갯수가 2개 이상이라는 뜻이고 트레인모델에 1개밖에 안들어 있기때문에 새로 만들어 주어야 한다
								{
									TrainDataModel trainM = new TrainDataModel();
									trainM.PrjType = this.TaskItem.Header.ProjectType;
									trainM.InputType = this.TaskItem.Header.InputType;
									trainM.EpochData = new ObservableCollection<double>();
									trainM.LossData = new ObservableCollection<double>();
									trainM.ModelMemo = this.TaskItem.ModelMemo;
									// The new record gets the whole epoch and loss history
									// recorded so far plus the first record's augmentation,
									// parameters and network size, so each saved model carries the
									// curve up to its own save point.
									foreach (var epc in _trainModels[0]
										.EpochData
									) //트레이닝 진행을 위해 백업된 데이터의 에폭값을 trainM에 넣어줌
									{
										trainM.EpochData.Add(epc);
									}

									foreach (var lss in _trainModels[0]
										.LossData
									) //트레이닝 진행을 위해 백업된 데이터의 로스값을 trainM에 넣어줌
									{
										trainM.LossData.Add(lss);
									}

									trainM.TrainAugmentation =
										_trainModels[0].TrainAugmentation.Clone() as AugDataModel;
									trainM.TrainParameter =
										_trainModels[0].TrainParameter.Clone() as BaseTrainParamModel;
									trainM.TrainNetSizeMode = _trainModels[0].TrainNetSizeMode;
									trainM.TrainNetSizeString = _trainModels[0].TrainNetSizeString;
									trainM.RefenceClassList = new ObservableCollection<ClassModel>(this.TaskItem.ClassesSetting.ConvertAll<ClassModel>(c => c.Clone() as ClassModel)); 
									_trainModels.Add(trainM);
								}

								string modelPath = string.Empty;
								string modelName = string.Empty;
								string modelBestEpoch = string.Empty;
								string modelBestLoss = string.Empty;
								string saveTime = string.Empty;
								string trainTimeString = string.Empty;

								// When the engine's file path differs from the task's model
								// directory, the file is copied there with overwrite and the
								// source deleted, so ModelName refers to a file in ModelDirPath.
								modelPath = jObject.Value<string>("modelPath");
								if (string.IsNullOrEmpty(modelPath).Equals(false))
								{
									modelName = Path.GetFileName(modelPath);
									string copyPath = Path.Combine(this.TaskItem.Header.ModelDirPath, modelName);
									// Doubled backslashes are collapsed on both paths so the same
									// location written two ways compares equal and is not copied
									// onto itself and then deleted.
									modelPath = modelPath.Replace(@"\\", @"\");
									copyPath = copyPath.Replace(@"\\", @"\");
									if (copyPath.Equals(modelPath).Equals(false))
									{
										File.Copy(modelPath, copyPath, true);
										File.Delete(modelPath);
									}
								}
								else
								{
									Logger.Warn(GetConsoleOrLogFormatMessage("Train MODELSAVE", "Model path is empty!"));
									Console.WriteLine(GetConsoleOrLogFormatMessage("Train MODELSAVE",
										"Model path is empty!"));
								}

								// The saved model's best loss comes from validationloss, not the
								// minValiLoss field that CHECKPOINT messages use.
								modelBestEpoch = jObject.Value<string>("minEpoch");
								modelBestLoss = jObject.Value<string>("validationloss");
								saveTime = jObject.Value<string>("modelSavedTime");
								trainTimeString = jObject.Value<string>("trainElapsedTime");

								// Each saved model gets a fresh GUID; with an empty modelPath,
								// ModelName stays empty but the record is still filled.
								_trainModels[_saveModelCnt - 1].Guid = Guid.NewGuid().ToString();
								_trainModels[_saveModelCnt - 1].ModelName = modelName;

								double bestEpochSaveModel;
								if (double.TryParse(modelBestEpoch, out bestEpochSaveModel))
								{
									// Example: a minEpoch of 12.3455 is stored as 12.346.
									_trainModels[_saveModelCnt - 1].BestEpoch = Math.Round(bestEpochSaveModel, 3, MidpointRounding.AwayFromZero);
								}

								double bestLossSaveModel;
								if (double.TryParse(modelBestLoss, out bestLossSaveModel))
								{
									_trainModels[_saveModelCnt - 1].BestLoss = bestLossSaveModel;
								}

								DateTime timeSaveModel = DateTime.Now;
								try
								{
									// The save time is expected as month-day-year with hours and
									// minutes; if it is missing or laid out otherwise, ParseExact
									// throws and the current time is used. It is stored reordered
									// as year-month-day.
									timeSaveModel = DateTime.ParseExact(saveTime, "MM-dd-yyyy HH:mm",
										System.Globalization.CultureInfo.CurrentCulture);
								}
								catch
								{
									timeSaveModel = DateTime.Now;
								}

								_trainModels[_saveModelCnt - 1].CreationDate = timeSaveModel.ToString("yyyy-MM-dd HH:mm");

								_trainModels[_saveModelCnt - 1].TrainTimeString = trainTimeString;
								_trainModels[_saveModelCnt - 1].ProjectName = this.TaskItem.Header.ProjectName;

								// Two layouts are handled. Example: "2, 03:04:05" splits into "2"
								// and " 03:04:05", giving 2 days, 3 hours, 4 minutes, 5 seconds,
								// since int.Parse accepts the leading space. A comma form with
								// fewer than three time parts leaves TrainTime unset.
								if (!string.IsNullOrEmpty(_trainModels[_saveModelCnt - 1].TrainTimeString))
								{
									var timeString = _trainModels[_saveModelCnt - 1].TrainTimeString.Trim().Split(',');
									if (timeString.Length > 1)
									{
										var timeDay = timeString[1].Split(':');
										if (timeDay.Length > 2)
										{
											_trainModels[_saveModelCnt - 1].TrainTime =
												new TimeSpan(int.Parse(timeString[0]), int.Parse(timeDay[0]), int.Parse(timeDay[1]),
													int.Parse(timeDay[2]));
										}
									}
									else if (TimeSpan.TryParse(timeString[0], out TimeSpan elapsed)) // engine: "h:mm:ss.ffff"
									{
										_trainModels[_saveModelCnt - 1].TrainTime = elapsed;
									}
								}

								Console.WriteLine(
									$"{Environment.NewLine}ModelPath={modelPath}, ModelName={modelName}, BestEpoch={modelBestEpoch}, BestLoss={modelBestLoss}, CreationDate={saveTime}, TrainTimeString={trainTimeString}");



								// Holds the outcome of the latest MODELSAVE, since the Fail branch
								// sets it back to false; after the loop it decides whether the
								// after-evaluation is queued.
								isValideTrainModel = true;

							}
							break;
						case TrainStateTypes.ERROR:
							Logger.Info("TRAIN MESSAGE: ERROR");
							Console.WriteLine("TRAIN MESSAGE: ERROR");

							string errorMessageCon = jObject.Value<string>("ERROR_MSG");
							
							try
							{
								var errorMessageType = jObject.Value<string>("ERROR_TYPE");
								if (string.IsNullOrEmpty(errorMessageType).Equals(false)
									&& Enum.TryParse(errorMessageType, out ErrorType errorTypeResult))
								{
									// Errors attach to the latest record. Before any save and
									// after the first, the index is 0; with _saveModelCnt 2 and
									// two entries, Math.Min(2, 1) = 1.
									_trainModels[Math.Min(_saveModelCnt, _trainModels.Count - 1)].IsTrainErrorType = errorTypeResult;
								}

								if (errorMessageCon != "")
								{
									this.TaskItem.ErrorMessage = errorMessageCon;
									_trainModels[Math.Min(_saveModelCnt, _trainModels.Count - 1)].TrainErrorMessage = errorMessageCon;
									
								}

								// The warning appears only when both the error type and the exact
								// message match; Invoke blocks polling until the dialog call
								// returns on the UI thread.
								if (errorMessageType == "GPU_FAIL" && errorMessageCon == "GPU fatal error")
								{
									Application.Current.Dispatcher.Invoke(() =>
									{
										DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String812"));
									});
								}
							}
							catch (Exception e)
							{
								// An exception while recording the error becomes the task's error
								// message instead of ending the polling loop.
								this.TaskItem.ErrorMessage = "Train ERROR" + e.Message;
								Logger.Error(GetConsoleOrLogFormatMessage("Train ERROR", e.Message));
								Console.WriteLine(GetConsoleOrLogFormatMessage("Train ERROR", e.ToString()));
							}

							break;
						case TrainStateTypes.COMPLETED:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "COMPLETED"));
							break;
						case TrainStateTypes.INFO:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "INFO"));
							break;
						case TrainStateTypes.RUN_TSNE:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "RUN_TSNE"));
							break;
						case TrainStateTypes.TRAIN_IMAGELOAD:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "TRAIN_IMAGELOAD"));
							break;
						case TrainStateTypes.VALIDATION_IMAGELOAD:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "VALIDATION_IMAGELOAD"));
							break;
						default:
							Console.WriteLine(GetConsoleOrLogFormatMessage("Train", "Empty"));
							break;
					}

					// Progress is published only while current does not exceed max, so an
					// iteration reported past the total leaves the previous display. Before any
					// RUN message the values are 0 of 100.
					if (_currentProgress <= _maxProgress)
					{
						if (Application.Current.Dispatcher.CheckAccess())
						{
							this.TaskItem.Header.ProcessMaxValue = (int) _maxProgress;
							this.TaskItem.Header.ProcessValue = (int) _currentProgress;
							// Equal values map straight to 100, which also covers 0 of 0: percent
							// then becomes NaN, fails the 0.1 test, and the remaining time shows
							// zero.
							this.TaskItem.Header.ProcessPercent = _currentProgress.Equals(_maxProgress)
								? 100
								: (int) (((double) _currentProgress / (double) _maxProgress) * 100);
							var percent = (((double) _currentProgress / (double) _maxProgress) * 100);

							if (percent > 0.1)
							{
								var currntTime = DateTime.Now.Subtract((DateTime) this.TaskItem.Header.StartTime);
								// Assumes a constant rate: elapsed × 100 / percent is the
								// projected total, minus elapsed. Example: 10 minutes at 25
								// percent projects 40, leaving 30, shown as "00, 00:30:00". The
								// 0.1 threshold keeps the division away from zero percent.
								TimeSpan leftTime = TimeSpan.FromMilliseconds((int) (currntTime.TotalMilliseconds *
								                                                     (100 / percent)) - currntTime.TotalMilliseconds);

								this.TaskItem.Header.RemainTime = leftTime.ToString(@"dd\,\ hh\:mm\:ss");
							}
							else
							{
								this.TaskItem.Header.RemainTime = TimeSpan.Zero.ToString(@"dd\,\ hh\:mm\:ss");
							}


						}
						else
						{
							// The same calculation runs through Invoke when this loop is off the
							// UI thread; Invoke waits, so the loop does not change the values
							// mid-update.
							Application.Current.Dispatcher.Invoke(() =>
							{
								this.TaskItem.Header.ProcessMaxValue = (int) _maxProgress;
								this.TaskItem.Header.ProcessValue = (int) _currentProgress;
								this.TaskItem.Header.ProcessPercent = _currentProgress.Equals(_maxProgress)
									? 100
									: (int) (((double) _currentProgress / (double) _maxProgress) * 100);

								var percent = (((double) _currentProgress / (double) _maxProgress) * 100);

								if (percent > 0.1)
								{
									var currntTime = DateTime.Now.Subtract((DateTime) this.TaskItem.Header.StartTime);
									TimeSpan leftTime = TimeSpan.FromMilliseconds((int) (currntTime.TotalMilliseconds *
									                                                     (100 / percent)) - currntTime.TotalMilliseconds);
									this.TaskItem.Header.RemainTime = leftTime.ToString(@"dd\,\ hh\:mm\:ss");
								}
								else
								{
									this.TaskItem.Header.RemainTime = TimeSpan.Zero.ToString(@"dd\,\ hh\:mm\:ss");
								}

							});
						}
					}
				}
				else
				{
					Console.WriteLine("Empty2");
				}

			} // train loop

			// The completion time is stamped before the final state is examined, whatever that
			// state is.
			if (this.TaskItem != null && this.TaskItem.Header != null)
			{
				this.TaskItem.Header.CompleteTime = DateTime.Now;
			}

			/*********************************************************************************
			Train Job End......
			*********************************************************************************/

			JobState finalState = currentTrainJob.GetJobState();
			// Read again after the loop. ABORTED fails the task, COMPLETED or STOPPED adds its
			// models to the project, and any other value skips both branches.
			if (finalState == JobState.ABORTED) // Job aborted success
			{
				// The abort message text becomes the error of both the latest model record and the
				// task; a null text falls back to "Train aborted!".
				Message abortMessage = currentTrainJob.GetAbortMessage();
				if (!abortMessage.isEmpty())
				{
					Message message = currentTrainJob.GetAbortMessage();
					string abortMessageData = message.GetData();
					if (abortMessageData != null)
					{
						_trainModels[Math.Min(_saveModelCnt, _trainModels.Count - 1)].TrainErrorMessage = abortMessageData;
						this.TaskItem.ErrorMessage = abortMessageData;
						Logger.Error(GetConsoleOrLogFormatMessage("TrainTaskProcessing", abortMessageData));
					}
					else
					{
						this.TaskItem.ErrorMessage = "Train aborted!";
						_trainModels[Math.Min(_saveModelCnt, _trainModels.Count - 1)].TrainErrorMessage = "Train aborted!";
						Logger.Error(GetConsoleOrLogFormatMessage("TrainTaskProcessing", "Train aborted!"));
					}
					
					if (abortMessageData == "GPU fatal error")
					{
						Application.Current.Dispatcher.Invoke(() =>
						{
							DialogHelper.Instance.ShowWarning(-1, LocalizationLib.GetLocalizaionString("String812"));
						});
					}
				}
				else
				{
					this.TaskItem.ErrorMessage = "Train aborted!";
					_trainModels[Math.Min(_saveModelCnt, _trainModels.Count - 1)].TrainErrorMessage = "Train aborted!";
					Logger.Error(GetConsoleOrLogFormatMessage("TrainTaskProcessing", "Train aborted!"));
				}

				// An abort message whose text is "" leaves ErrorMessage empty, so it is replaced
				// to give the failed task a visible reason.
				if (this.TaskItem.ErrorMessage == "")
				{
					this.TaskItem.ErrorMessage = "Unknown error!";
				}
					
				this.TaskItem.Header.State = TaskProcessStates.Fail; // If job aborted, set 'ERROR' to task state to check on UI

				// The connected after-evaluation, found by ID in the processing list, fails with
				// this task, and both items leave the processing list for the done list.
				if (this.TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
				{
					var afterEvalItem = ProcessingTaskList.FirstOrDefault(
						t => t.TaskItemID == this.TaskItem.Header.ConnectedAfterEvalTaskItemID);
					if (afterEvalItem != null)
					{
						afterEvalItem.Header.State = TaskProcessStates.Fail;
						afterEvalItem.ErrorMessage = "Train aborted!";
					}
					
					// [START] ********** InProcessed Task Item List **********
					// 1. 취소된 Train 작업을 담은 Task리스트는 장비에서 제거
					// 2. 취소된 Train 작업을 담은 Task리스트를 장비 프로세스 Done리스트에 있는 동일한 Task리스트를 갱신
					// 3. 장비 프로세스 Done 리스트에 Task리스트가 없으면 추가
					
					UpdateProcessingTaskList(this.TaskItem, CollectionItemActions.Remove, true);
					UpdateDoneTaskList(this.TaskItem, CollectionItemActions.Add, true); 
					
					if (afterEvalItem != null)
					{
						UpdateProcessingTaskList(afterEvalItem, CollectionItemActions.Remove, true);
						UpdateDoneTaskList(afterEvalItem, CollectionItemActions.Add, true);		
					}
					// [END] ********** InProcessed Task Item List **********
				}
				else
				{
					// [START] ********** InProcessed Task Item List **********
					// 1. 취소된 Train 작업을 담은 Task리스트는 장비에서 제거
					// 2. 취소된 Train 작업을 담은 Task리스트를 장비 프로세스 Done리스트에 있는 동일한 Task리스트를 갱신
					// 3. 장비 프로세스 Done 리스트에 Task리스트가 없으면 추가
					
					UpdateProcessingTaskList(this.TaskItem, CollectionItemActions.Remove, true);
					UpdateDoneTaskList(this.TaskItem, CollectionItemActions.Add, false); 
					// [END] ********** InProcessed Task Item List **********
				}
			}
			else if (finalState == JobState.STOPPED || finalState == JobState.COMPLETED)
			{
				// The completion step runs synchronously on the UI thread, since it changes the
				// header and the project's ModelList. Models go to the project whose PrimaryKey
				// equals the header's ProjectKey; if none matches, they are not added anywhere.
				Application.Current.Dispatcher.Invoke(() =>
				{
					this.TaskItem.Header.ProcessMaxValue = 100;
					this.TaskItem.Header.ProcessValue = 100;
					this.TaskItem.Header.ProcessPercent = 100;
					this.TaskItem.Header.State = TaskProcessStates.Done;
					ProjectUnitViewModel currentPrj = ProjectUnits.FirstOrDefault(item =>
						item.ProjectInfo != null &&
						item.ProjectInfo.PrimaryKey.Equals(this.TaskItem.Header.ProjectKey));

					if (currentPrj != null)
					{
						{
							// Add learning result and modeling to project
							Object thisLock = _IsModelSavingSyncObj;
							lock (thisLock)
							{
								// Every entry of _trainModels is added, including entry 0 when no
								// MODELSAVE arrived; in that case it holds settings but no model
								// name.
								foreach (var newModel in _trainModels)
								{
									currentPrj.ModelList.Add(newModel);
								}
							}
							// Saving runs on the thread pool so the UI thread is not held. It
							// takes the same lock as the adds, so it does not interleave with
							// other model additions under _IsModelSavingSyncObj.
							Task.Run(() => { lock (thisLock) { currentPrj.Save(); } }); // the project file lists the new models

							Console.WriteLine("프로젝트 추가1");
						}
					}
					else
					{
						Console.WriteLine("프로젝트 없음1");
					}
				});

				// Unless everything is stopping, the after-evaluation is deferred when a model was
				// saved, or when the job stopped short of COMPLETED while IsTaskStarting is true.
				// The tuple holds the after-evaluation ID first, then this train task's ID;
				// otherwise the after-evaluation is closed here.
				if (this.TaskItem.Header.ProcessType == TaskProcessingTypes.TrainAndAfterEvaluate)
				{
					// If not all stopped and either the job has not finished while tasks are starting or a valid model has been saved,
					//      add task to '_ReadyProcessingAfterEvaluateList' to move to processed after process.
					// Don't move to processed after process yet.
					if (_IsAllStop == false &&
					    ((finalState != JobState.COMPLETED && IsTaskStarting) ||
					     isValideTrainModel))
					{
						_ReadyProcessingAfterEvaluateList.Add(
							new Tuple<Guid, Guid>(this.TaskItem.Header.ConnectedAfterEvalTaskItemID, this.TaskItem.TaskItemID)
						);
					}
					else // Otherwise, move task to processed after process.
					{
						var afterEvalItem = ProcessingTaskList.FirstOrDefault(
							t => t.TaskItemID == this.TaskItem.Header.ConnectedAfterEvalTaskItemID);

						if (afterEvalItem != null)
						{
							// A closed after-evaluation counts as Done when everything is stopping
							// or training completed, and as Fail otherwise, for example a STOPPED
							// job that saved no valid model.
							afterEvalItem.Header.State = (_IsAllStop == true || finalState == JobState.COMPLETED)
								? TaskProcessStates.Done
								: TaskProcessStates.Fail;
							if (afterEvalItem.Header.State == TaskProcessStates.Fail && afterEvalItem.ErrorMessage == "") {
								afterEvalItem.ErrorMessage = "Unknown error!";
							}
						}
						
						// [START] ********** InProcessed Task Item List **********
						// 1. 수행된 After-Evaluation 작업들을 모은 Task리스트는 장비에서 제거
						// 2. 수행된 After-Evaluation 작업들을 모은 Task리스트를 장비 프로세스 Done리스트에 있는 동일한 Task리스트를 갱신
						// 3. 장비 프로세스 Done 리스트에 Task리스트가 없으면 추가
						UpdateProcessingTaskList(this.TaskItem, CollectionItemActions.Remove, true);
						UpdateDoneTaskList(this.TaskItem, CollectionItemActions.Add, true);

						if (afterEvalItem != null)
						{
							UpdateProcessingTaskList(afterEvalItem, CollectionItemActions.Remove, true);
							UpdateDoneTaskList(afterEvalItem, CollectionItemActions.Add, true);
						}
						// [END] ********** InProcessed Task Item List **********
					}
				}
				else
				{
					// [START] ********** InProcessed Task Item List **********
					// 1. 수행된 Train 작업을 담은 Task리스트는 장비에서 제거
					// 2. 수행된 Train 작업을 담은 Task리스트를 장비 프로세스 Done리스트에 있는 동일한 Task리스트를 갱신
					// 3. 장비 프로세스 Done 리스트에 Task리스트가 없으면 추가
					UpdateProcessingTaskList(this.TaskItem, CollectionItemActions.Remove, true);
					UpdateDoneTaskList(this.TaskItem, CollectionItemActions.Add, false);
					// [END] ********** InProcessed Task Item List **********
				}
			}

			// Decrements once per call, whatever this task reserved: two MODELSAVE messages raise
			// the count by 2 and this lowers it by 1. The flag clears when the count reaches zero,
			// and a negative count is reset to 0.
			Object thisLock2 = _IsReservedProcessingAfterEvaluateSyncObj;
			lock (thisLock2)
			{
				if (_IsReservedProcessingAfterEvaluateCount > 0)
				{
					_IsReservedProcessingAfterEvaluateCount -= 1;
				}

				if (_IsReservedProcessingAfterEvaluateCount == 0)
				{
					_IsReservedProcessingAfterEvaluate = false;
				}
				else if (_IsReservedProcessingAfterEvaluateCount < 0)
				{
					_IsReservedProcessingAfterEvaluateCount = 0;
					_IsReservedProcessingAfterEvaluate = false;
				}
			}

			// The counts are refreshed after the list moves above. The 200 ms delay is this
			// method's only await, so everything before it runs synchronously on the calling
			// thread.
			UpdateWaitingTaskListCount(_WaitingTaskList);
			UpdateProcessingTaskListCount(_ProcessingTaskList);

			RaisePropertyChanged("WaitingTaskList");
			await Task.Delay(200);
		}
	}
}
