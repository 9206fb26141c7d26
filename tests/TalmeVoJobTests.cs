/*
 * Trains and evaluates small TalmeVo models end to end on 16×16 images drawn into temporary
 * folders. Most tests build train data from generated images and make a job with a Job factory.
 * Engine.Run registers the job with JobManager and collects its JSON messages until it completes
 * or aborts; the test then checks the job state, the statistics messages and the saved model.
 * ModelOf reloads a model from the path in the job's first train result, and the model is
 * evaluated either by an evaluation job or by an evaluator bound to the first GPU. The
 * classification model is trained once and shared by two tests through an xUnit class fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using TalmeVo;
using Xunit;

namespace SuaKit_Developer.Tests
{
    // Tiny images and the job loop the model center runs: register, read the job's messages until it has finished.
    internal static class Engine
    {
        /// <summary>
        /// Draws a size × size, 3-channel image whose pixel (x, y) holds the three bytes bgr
        /// returns, using a row step of size × 3, and saves it under dir. At the default size of 16
        /// that is 768 bytes.
        /// </summary>
        public static string Image(string dir, string name, Func<int, int, byte[]> bgr, int size = 16)
        {
            var px = new byte[size * size * 3];
            // Each pixel takes three bytes, so pixel (x, y) starts at byte (y × size + x) × 3; for
            // x = 2, y = 1 in a 16-wide image that is byte 54.
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                    bgr(x, y).CopyTo(px, (y * size + x) * 3);
            var path = Path.Combine(dir, name);
            using var image = new ImageData(px, (ulong)(size * 3), (ulong)size, (ulong)size, 3);
            Assert.True(image.Save(path));
            return path;
        }

        /// <summary>
        /// Paints an 8 × 8 square whose top-left pixel is (x0, y0): Square(4, 4, …) covers x and y
        /// from 4 to 11 and returns outside everywhere else.
        /// </summary>
        public static Func<int, int, byte[]> Square(int x0, int y0, byte[] inside, byte[] outside) =>
            (x, y) => x >= x0 && x < x0 + 8 && y >= y0 && y < y0 + 8 ? inside : outside;

        /// <summary>
        /// Byte triples in the order the bgr callback returns them; a square of one colour on a
        /// field of another gives the models something to find.
        /// </summary>
        public static readonly byte[] Red = { 30, 40, 200 }, Blue = { 210, 60, 20 }, Gray = { 60, 60, 60 }, White = { 230, 230, 230 };

        /// <summary>
        /// Polls for at most 30 seconds and returns whatever was collected. A timeout is not an
        /// assertion, so callers check the job state afterwards.
        /// </summary>
        public static List<string> Run(Job job)
        {
            Assert.Equal(Status.SUCCESS, JobManager.RegisterJob(job));
            var messages = new List<string>();
            for (var until = DateTime.Now.AddSeconds(30); DateTime.Now < until;)
            {
                // The state is read before the message. If it already said COMPLETED and the queue
                // is then empty, every message posted before completion has been taken, so leaving
                // loses none.
                var state = job.GetJobState();
                // An aborted job ends the loop at once, leaving any messages it still holds
                // unread.
                if (state == JobState.ABORTED)
                    break;
                using var message = JobManager.GetJobMessage((int)job.GetJobID());
                // Takes at most one message per pass and sleeps 1 ms only when none was waiting,
                // so a burst of messages is drained without delay.
                if (!message.isEmpty())
                    messages.Add(message.GetData());
                else if (state == JobState.COMPLETED)
                    break;
                else
                    Thread.Sleep(1);
            }
            return messages;
        }

        /// <summary>
        /// Keeps the messages whose JSON root has the property key with a string value equal to
        /// value. Every message must parse as JSON, and a non-string value under key makes
        /// GetString throw.
        /// </summary>
        public static IEnumerable<JsonElement> Stat(IEnumerable<string> messages, string key, string value) =>
            messages.Select(m => JsonDocument.Parse(m).RootElement).Where(e => e.TryGetProperty(key, out var v) && v.GetString() == value);

        /// <summary>
        /// Returns the model path of the job's first train result; the iteration, loss and epoch
        /// that GetTrainResult also fills are dropped.
        /// </summary>
        public static string ModelOf(Job job)
        {
            using var path = new WCharBuff();
            int iter = 0;
            float loss = 0, epoch = 0;
            Assert.Equal(Status.SUCCESS, job.GetReults().GetTrainResult(0, path, ref iter, ref loss, ref epoch));
            return path.GetData();
        }

        /// <summary>
        /// Returns the first device that DeviceDescriptor.GetAvailableGPUDevices lists; the
        /// evaluators below run on it.
        /// </summary>
        public static DeviceDescriptor Gpu()
        {
            using var gpus = new DeviceDescriptorArray();
            DeviceDescriptor.GetAvailableGPUDevices(gpus);
            return gpus.GetAt(0);
        }
    }

    // One classification model, trained once by a train job, for the two tests below.
    public class ClassificationModel
    {
        /// <summary>
        /// Each fixture instance gets its own temporary folder for images, model and results.
        /// </summary>
        public readonly string Dir = Directory.CreateTempSubdirectory("talmevo-cls").FullName;
        public readonly Job Job;
        public readonly List<string> Messages;

        public ClassificationModel()
        {
            using var data = new ClassificationTrainData(InputDataType.SINGLE);
            // Pushes four red and four blue single-colour images, labelled 0 and 1. The middle
            // byte rises by 10 per i: 40 to 70 for red and 60 to 90 for blue.
            for (int i = 0; i < 4; i++)
            {
                byte v = (byte)(10 * i);
                data.PushSingleDataInfo(Engine.Image(Dir, $"red{i}.png", (x, y) => new byte[] { 30, (byte)(40 + v), 200 }), 0);
                data.PushSingleDataInfo(Engine.Image(Dir, $"blue{i}.png", (x, y) => new byte[] { 210, (byte)(60 + v), 20 }), 1);
            }
            // The tests below expect six checkpoint messages, six loss-graph points and eight
            // images across train and validation, which are the eight pushed here.
            using var config = new ClassificationTrainConfig(2, 25, 6, 0, new Int32Array(), 16, 16, 3);
            config.SetClassName(0, "red");
            config.SetClassName(1, "blue");
            Job = Job.Make_ClassificationTrainJob(config, Path.Combine(Dir, "model"), "", data, new ClassificationTrainData());
            // Training runs in the constructor, so it happens once per fixture and both tests read
            // the same Job and Messages.
            Messages = Engine.Run(Job);
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one ClassificationModel and pass it to each test of this
    /// class.
    /// </summary>
    public class TalmeVoClassificationJobTests : IClassFixture<ClassificationModel>
    {
        private readonly ClassificationModel trained;

        public TalmeVoClassificationJobTests(ClassificationModel trained) => this.trained = trained;

        [Fact]
        public void TrainJobCompletesWithFallingLossAndSavesTheModel()
        {
            Assert.Equal(JobState.COMPLETED, trained.Job.GetJobState());
            // CHECKPOINT messages carry the validation loss as a string, hence the double.Parse.
            var losses = Engine.Stat(trained.Messages, "TRAINNING_STAT", "CHECKPOINT").Select(e => double.Parse(e.GetProperty("currentValiLoss").GetString())).ToList();
            Assert.Equal(6, losses.Count);
            // Pairs each loss with the next one, and every later value must be strictly lower:
            // 0.7, 0.5, 0.4 passes, but 0.5, 0.5 fails.
            Assert.True(losses.Zip(losses.Skip(1), (a, b) => b < a).All(x => x));

            // Single requires exactly one MODELSAVE message and throws if there are none or
            // several.
            var saved = Engine.Stat(trained.Messages, "TRAINNING_STAT", "MODELSAVE").Single().GetProperty("modelPath").GetString();
            Assert.Equal(saved, Engine.ModelOf(trained.Job));
            using var info = new TrainedModelInfo();
            Assert.Equal(Status.SUCCESS, UnitFunction.GetTrainedModelInfo(info, saved));
            // Expects two classes, one loss value per checkpoint, and train plus validation images
            // adding up to the eight pushed.
            Assert.Equal((2UL, 6UL, 8UL), (info.numberOfClasses, info.lossForLossGraph.GetLength(), info.numTrainImage + info.numValidationImage));
        }

        [Fact]
        public void EvaluationJobPredictsTheClassOfNewImages()
        {
            using var list = new EvalList();
            // The new images are close to the training colours but equal to none of them. Blue
            // comes first and red second, so the expected classes read 1, 0.
            list.Append(Engine.Image(trained.Dir, "new-blue.png", (x, y) => new byte[] { 200, 70, 30 }), new Rect());
            list.Append(Engine.Image(trained.Dir, "new-red.png", (x, y) => new byte[] { 35, 50, 190 }), new Rect());
            using var job = Job.Make_ClassificationEvaluationJob(list, Engine.ModelOf(trained.Job), Path.Combine(trained.Dir, "result"), 16, 16);

            var messages = Engine.Run(job);

            Assert.Equal(JobState.COMPLETED, job.GetJobState());
            Assert.Single(Engine.Stat(messages, "EVALUATING_STAT", "COMPLETE"));
            var results = job.GetReults();
            var predicted = new List<long>();
            for (long i = 0; i < results.GetCount(); i++)
            {
                long cls = -1;
                float uncertainty = 0;
                using var probs = new FloatArray();
                Assert.Equal(Status.SUCCESS, results.GetClassificationResult(i, ref cls, probs, ref uncertainty, new WCharBuff()));
                // The probability at the predicted class's index must be above 0.9.
                Assert.True(probs.GetAt((ulong)cls) > 0.9f);
                predicted.Add(cls);
            }
            Assert.Equal(new long[] { 1, 0 }, predicted);
        }
    }

    public class TalmeVoTrainJobTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test writes into its own temporary
        /// folder.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("talmevo-train").FullName;

        [Fact]
        public void StopRequestEndsAWaitingJobAndARunningOne()
        {
            // Counts of 1,000,000 stand where the classification fixture uses 25 and 6; the test
            // relies on this job not finishing before its stop request.
            Job Make(string name)
            {
                var data = new ClassificationTrainData(InputDataType.SINGLE);
                data.PushSingleDataInfo(Engine.Image(dir, name + "0.png", (x, y) => Engine.Red), 0);
                data.PushSingleDataInfo(Engine.Image(dir, name + "1.png", (x, y) => Engine.Blue), 1);
                return Job.Make_ClassificationTrainJob(new ClassificationTrainConfig(2, 1000000, 1000000, 0, new Int32Array(), 16, 16, 3), Path.Combine(dir, name), "", data, new ClassificationTrainData());
            }
            using var running = Make("long");
            using var waiting = Make("next");
            Assert.Equal(Status.SUCCESS, JobManager.RegisterJob(running));
            Assert.Equal(Status.SUCCESS, JobManager.RegisterJob(waiting));

            // The second registered job is expected to be still waiting, so stopping it must take
            // effect before StopRequest returns.
            Assert.Equal(Status.SUCCESS, JobManager.StopRequest((int)waiting.GetJobID()));
            Assert.Equal(JobState.STOPPED, waiting.GetJobState());
            // The first job must be seen ACTIVE within 10 seconds, so the stop is tested on a job
            // that has really started. SpinUntil returns false on timeout, which fails the
            // assertion.
            Assert.True(SpinWait.SpinUntil(() => running.GetJobState() == JobState.ACTIVE, 10000));
            Assert.Equal(Status.SUCCESS, JobManager.StopRequest((int)running.GetJobID()));
            Assert.True(SpinWait.SpinUntil(() => running.GetJobState() == JobState.STOPPED, 10000));
        }

        [Fact]
        public void SegmentationTrainJobLearnsTheLabelledSquare()
        {
            using var data = new SegmentationTrainData(InputDataType.SINGLE);
            // Draws three white 8 × 8 squares on gray, each labelled as a class-0 rectangle from
            // (x, y) to (x + 8, y + 8). For (8, 2) that is "8,2" to "16,10", reaching the right
            // edge of the 16-pixel image.
            foreach (var (x, y) in new[] { (0, 0), (4, 6), (8, 2) })
                data.PushSingleDataInfoWithJson(Engine.Image(dir, $"seg{x}{y}.png", Engine.Square(x, y, Engine.White, Engine.Gray)),
                    $"[{{\"Class\":0,\"Shape\":\"rectangle\",\"Points\":[\"{x},{y}\",\"{x + 8},{y + 8}\"]}}]", "[]", new Rect());
            using var config = new SegmentationTrainConfig(1, 0, 4, 0, new Int32Array(), 0, 0, 16, 3);
            using var job = Job.Make_SegmentationTrainJob(config, Path.Combine(dir, "seg"), "", data, new SegmentationTrainData(InputDataType.SINGLE));
            Engine.Run(job);
            Assert.Equal(JobState.COMPLETED, job.GetJobState());

            using var evaluator = new SegmentationEvaluator(Engine.ModelOf(job), Engine.Gpu());
            using var image = new ImageData(Engine.Image(dir, "seg-new.png", Engine.Square(6, 3, Engine.White, Engine.Gray)));
            using var labels = new ImageData();
            using var rects = new RectArray();
            Assert.Equal(Status.SUCCESS, evaluator.Evaluate(image, labels, rects));
            using var rect = rects.GetAt(0);
            // The new square at (6, 3) is not in the training data, and exactly one rectangle
            // matching it is expected.
            Assert.Equal((1UL, 6UL, 3UL, 8UL, 8UL), (rects.GetLength(), rect.x, rect.y, rect.width, rect.height));
        }

        [Fact]
        public void DetectionTrainJobFindsTheBoxInANewImage()
        {
            using var data = new DetectionTrainData(InputDataType.SINGLE);
            foreach (var (x, y) in new[] { (1, 1), (6, 5), (3, 8) })
            {
                using var boxes = new RectArray(1);
                // The fifth Rect argument is the class, read back below as classNumber.
                boxes.SetAt(0, new Rect((ulong)x, (ulong)y, 8, 8, 0));
                data.PushSingleDataInfo(Engine.Image(dir, $"det{x}{y}.png", Engine.Square(x, y, Engine.Red, Engine.Gray)), boxes);
            }
            using var config = new DetectionTrainConfig(1, 0, 4, 0, new Int32Array(), 16, 16, 3, new FloatArray());
            using var job = Job.Make_DetectionTrainJob(config, Path.Combine(dir, "det"), "", data, new DetectionTrainData());
            Engine.Run(job);
            Assert.Equal(JobState.COMPLETED, job.GetJobState());

            using var evaluator = new DetectionEvaluator(Engine.ModelOf(job), Engine.Gpu());
            using var image = new ImageData(Engine.Image(dir, "det-new.png", Engine.Square(7, 2, Engine.Red, Engine.Gray)));
            using var found = new DetRectArrayOfArray();
            Assert.Equal(Status.SUCCESS, evaluator.Evaluate(image, found));
            using var box = found.GetAt(0, 0);
            // GetLength(0) counts the boxes found in the first image; there must be one, of class
            // 0, on the square drawn at (7, 2).
            Assert.Equal((1UL, 7UL, 2UL, 8UL, 8UL, 0UL), (found.GetLength(0), box.x, box.y, box.width, box.height, box.classNumber));
            Assert.True(box.prob > 0.9f);
        }

        [Fact]
        public void OneClassTrainJobScoresADefectAboveANormalImage()
        {
            using var data = new OneClassSegmentationTrainData(InputDataType.SINGLE);
            // Trains on normal images only: three uniform grays of 96, 100 and 104, with no
            // labels.
            foreach (byte v in new byte[] { 96, 100, 104 })
                data.PushSingleDataInfo(Engine.Image(dir, $"ok{v}.png", (x, y) => new byte[] { v, v, v }));
            using var config = new OneClassSegmentationTrainConfig(0, 4, 0, 0, 16, 3);
            using var job = Job.Make_OneClassSegmentationTrainJob(config, Path.Combine(dir, "ocs"), data, new OneClassSegmentationTrainData());
            Engine.Run(job);
            Assert.Equal(JobState.COMPLETED, job.GetJobState());

            using var evaluator = new OneClassSegmentationEvaluator(Engine.ModelOf(job), Engine.Gpu());
            float Score(Func<int, int, byte[]> bgr, string name)
            {
                using var image = new ImageData(Engine.Image(dir, name, bgr));
                using var map = new FloatArray();
                float score = 0;
                Assert.Equal(Status.SUCCESS, evaluator.Evaluate(image, new Size { width = 3, height = 3 }, map, ref score));
                // The map holds one value per pixel of the 16 × 16 image, 256 in all.
                Assert.Equal(256UL, map.GetLength());
                return score;
            }
            // A uniform gray of 101 lies inside the trained range and must score low, while a
            // white square on gray 100 must score high.
            Assert.True(Score((x, y) => new byte[] { 101, 101, 101 }, "normal.png") < 0.5f);
            Assert.True(Score(Engine.Square(4, 4, Engine.White, new byte[] { 100, 100, 100 }), "defect.png") > 0.9f);
        }

        [Fact]
        public void LabelNoiseJobPointsAtTheMislabelledImage()
        {
            using var data = new ClassificationTrainData(InputDataType.SINGLE);
            for (int i = 0; i < 3; i++)
            {
                // Pushes three red and three blue images whose middle byte steps by 9, labelled 0
                // and 1, then one red-looking image labelled 1.
                data.PushSingleDataInfo(Engine.Image(dir, $"lnd-red{i}.png", (x, y) => new byte[] { 30, (byte)(40 + 9 * i), 200 }), 0);
                data.PushSingleDataInfo(Engine.Image(dir, $"lnd-blue{i}.png", (x, y) => new byte[] { 210, (byte)(60 + 9 * i), 20 }), 1);
            }
            data.PushSingleDataInfo(Engine.Image(dir, "lnd-wrong.png", (x, y) => new byte[] { 35, 45, 195 }), 1);
            using var config = new LabelNoiseDetectorConfig(2, 0, 16, 16, 3);
            using var job = Job.Make_ClassificationLabelNoiseDetectionTrainJob(config, Path.Combine(dir, "lnd"), "", data);
            Engine.Run(job);

            using var noise = new FloatArray();
            Assert.Equal(Status.SUCCESS, job.GetReults().GetClassificationLabelNoiseDetectionResult(noise));
            // Scores follow the push order red0, blue0, red1, blue1, red2, blue2, wrong, so the
            // mislabelled image is index 6.
            var scores = Enumerable.Range(0, 7).Select(i => noise.GetAt((ulong)i)).ToList();
            Assert.Equal(6, scores.IndexOf(scores.Max()));
            Assert.True(scores.Take(6).All(s => s < 0.5f));
        }

        [Fact]
        public void EvaluationJobWithoutAModelFileIsAbortedWithTheReason()
        {
            using var list = new EvalList();
            list.Append(Engine.Image(dir, "any.png", (x, y) => Engine.Gray), new Rect());
            // Nothing is ever written to none.net, so the job is expected to abort, and Engine.Run
            // stops polling as soon as it sees ABORTED.
            using var job = Job.Make_ClassificationEvaluationJob(list, Path.Combine(dir, "none.net"), dir, 16, 16);

            Engine.Run(job);

            Assert.Equal(JobState.ABORTED, job.GetJobState());
            using var reason = job.GetAbortMessage();
            Assert.Contains("cannot read model", reason.GetData());
        }
    }
}
