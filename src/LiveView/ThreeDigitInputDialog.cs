/*
 * Collects a three-digit channel number, plus an optional branch digit, into a four-slot buffer.
 * Each slot is shown in its own label, and the slot being entered is highlighted. Once three
 * digits are in, InputThreeDigit is filled in. The dialog closes with OK after 300 ms, unless a
 * listed service with that number has a branch number; in that case it waits for a fourth digit
 * first. Enter after one or two digits treats them as a remote-channel key from 1 to 12.
 * SetServiceList must be called before the third digit, because the service list is read at that
 * point.
 */
using System.Windows.Forms;

namespace daldenia.PSXDTV.LiveView
{
    /// <summary>
    /// ３桁入力ダイアログ
    /// </summary>
    internal partial class ThreeDigitInputDialog : daldenia.PSResourceLib.Controls.PSDialog
    {
        /// <summary>
        /// Replaced by the matching service's own number object when a remote-channel key is
        /// chosen.
        /// </summary>
        private DTV.ThreeDigitNumber inputThreeDigit_ = new DTV.ThreeDigitNumber();

        /// <summary>
        /// Slots 0 to 2 hold the three digits and slot 3 holds the branch digit, which shows as
        /// blank until entered.
        /// </summary>
        private char[] inputNum_ = { '0', '0', '0', ' ' };

        private DTV.IServiceData[] svcData_;

        /// <summary>
        /// The count of filled slots, from 0 to 4. It is also the index of the next slot to fill.
        /// </summary>
        private int digit_;

        /// <summary>
        /// Once set, every command is ignored and reported as Success. Nothing in this class clears
        /// it.
        /// </summary>
        private bool lockInput_;

        private Timer closeWaitTimer_;

        /// <summary>
        /// ３桁入力ダイアログのインスタンスを作成する
        /// </summary>
        internal ThreeDigitInputDialog()
        {
            InitializeComponent();
            updateInput();
        }

        /// <summary>
        /// 入力された３桁番号を取得する
        /// </summary>
        internal DTV.ThreeDigitNumber InputThreeDigit
        {
            get { return inputThreeDigit_; }
        }

        /// <summary>
        /// 入力された３桁番号に対応したサービスが存在するか判定する
        /// </summary>
        internal bool IsInputServiceAvailable
        {
            get
            {
                foreach (var svc in svcData_)
                {
                    if (svc.ThreeDigitNumber == inputThreeDigit_)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 利用可能なサービスのリストを設定する
        /// </summary>
        /// <param name="svcData">サービスリスト</param>
        internal void SetServiceList(DTV.IServiceData[] svcData)
        {
            svcData_ = svcData;
            inputThreeDigit_.Value = 0;
            inputThreeDigit_.BranchNumber = -1;
        }

        /// <summary>
        /// ＰＳ共通コマンドの実行処理を行う
        /// </summary>
        /// <remarks>
        /// 実行したコマンドに対するPSコントロールの反応メソッド(OnPSPosition etc...)を呼び出す
        /// </remarks>
        /// <param name="cmd">PS共通コマンド</param>
        /// <returns>実行結果</returns>
        public override daldenia.PSResourceLib.PSCommandResult OnPSCommand(daldenia.PSResourceLib.PSCommands cmd)
        {
            if (lockInput_)
            {
                return daldenia.PSResourceLib.PSCommandResult.Success;
            }

            // 数字入力
            if (cmd >= daldenia.PSResourceLib.PSCommands.Number1 && cmd <= daldenia.PSResourceLib.PSCommands.Number0)
            {
                // Number1 maps to 1, and each later command in the range maps one higher; Number0
                // is forced to 0.
                int num = cmd - daldenia.PSResourceLib.PSCommands.Number1 + 1;
                if (cmd == daldenia.PSResourceLib.PSCommands.Number0)
                {
                    num = 0;
                }
                numInput(num);
                return daldenia.PSResourceLib.PSCommandResult.Success;
            }
            
            // 入力戻し
            if (cmd == daldenia.PSResourceLib.PSCommands.Clear)
            {
                // With no digits entered, Clear is not handled here and falls through to the base
                // class.
                if (digit_ > 0)
                {
                    inputNum_[--digit_] = '0';
                    updateInput();
                    return daldenia.PSResourceLib.PSCommandResult.Success;
                }
            }

            // 決定ボタン（リモコン番号入力のみ）
            if (cmd == daldenia.PSResourceLib.PSCommands.Enter)
            {
                // Example: "0","5" gives channel 5, and "1","2" gives 12. Channels outside 1 to
                // 12, or with no matching service, fall through to the base class.
                if (digit_ == 1 || digit_ == 2)
                {
                    int remoteCh;
                    if (digit_ == 1)
                    {
                        remoteCh = inputNum_[0] - '0';
                    }
                    else
                    {
                        remoteCh = (inputNum_[0] - '0') * 10 + (inputNum_[1] - '0');
                    }

                    // リモコンチャンネルは　1～<不明>で有効となる。
                    // 番組表表示中のremote_channel_key表示
                    if (1 <= remoteCh && remoteCh <= 12)
                    {
                        foreach (var svc in svcData_)
                        {
                            if (svc.RemoteChannelNumber == remoteCh)
                            {
                                inputThreeDigit_ = svc.ThreeDigitNumber;
                                DialogResult = DialogResult.OK;
                                Close();
                                return daldenia.PSResourceLib.PSCommandResult.Success;
                            }
                        }
                    }
                }
            }

            // Unhandled commands end up here, as do Clear with nothing entered and Enter without a
            // match.
            return base.OnPSCommand(cmd);
        }

        private void numInput(int n)
        {
            // The fourth digit locks input, so this guard keeps a fifth digit from being written.
            if (digit_ < inputNum_.Length)
            {
                // Because n is 0 to 9, its text is always a single character.
                inputNum_[digit_++] = n.ToString()[0];
                updateInput();
            }
        }

        /// <summary>
        /// 入力欄を更新する
        /// </summary>
        private void updateInput()
        {
            d1Label.Text = inputNum_[0].ToString();
            d2Label.Text = inputNum_[1].ToString();
            d3Label.Text = inputNum_[2].ToString();
            branchLabel.Text = inputNum_[3].ToString();

            // The highlight follows digit_. The branch slot is highlighted only when a branch
            // number is needed.
            d1Label.BackgroundFrame = digit_ == 0;
            d2Label.BackgroundFrame = digit_ == 1;
            d3Label.BackgroundFrame = digit_ == 2;
            branchLabel.BackgroundFrame = digit_ == 3 && needBranchNumber();
            
            if (digit_ >= 3)
            {
                // Example: the slots "0","2","1" give "021", which parses to 21.
                inputThreeDigit_.Value = int.Parse(inputNum_[0] + "" + inputNum_[1] + "" + inputNum_[2]);
                // Holds the branch digit's value when four digits are entered, and -1 otherwise.
                inputThreeDigit_.BranchNumber = (digit_ == 4) ? inputNum_[3] - '0' : -1;

                // 枝番が不必要なら数値入力で終了
                if (digit_ == 4 || !needBranchNumber())
                {
                    // Locking input before the 300 ms wait makes any keys pressed during the delay
                    // get ignored.
                    lockInput_ = true;
                    closeWaitTimer_ = new Timer();
                    closeWaitTimer_.Interval = 300;
                    closeWaitTimer_.Tick += (sender, args) =>
                    {
                        // The timer stops and disposes itself on its first tick, so the dialog is
                        // closed only once.
                        closeWaitTimer_.Stop();
                        closeWaitTimer_.Dispose();
                        DialogResult = DialogResult.OK;
                        Close();
                    };
                    closeWaitTimer_.Start();
                }
            }
        }

        private bool needBranchNumber()
        {
            // Returns true if any service with the same three-digit value has a branch number
            // other than -1.
            foreach (var svc in svcData_)
            {
                if (svc.ThreeDigitNumber.Value == inputThreeDigit_.Value && svc.ThreeDigitNumber.BranchNumber != -1)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
