/*
 * Runs a window for reading and writing Modbus holding registers on a serial device, passing the
 * actual traffic to Serial. Connect toggles the link and saves port, baud rate and slave address
 * to settings only after a successful open. Write and Read parse the text boxes and report the
 * outcome in the status label, and Read decodes the reply bytes left in Serial.msg_read. The
 * controls are fields that addRow places in rows of one flow panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DEF_01.Properties;

namespace DEF_01
{
    class MainForm : Form
    {
        public MainForm()
        {
            Text = "DEF_01";
            ClientSize = new Size(720, 200);
            port.Items.AddRange(Serial.portList());
            port.Text = Settings.Default.SerialPort;
            baudRate.Text = Settings.Default.BaudRate;
            address.Text = Settings.Default.Address.ToString();
            Button write = new Button { Text = "Write" };
            Button read = new Button { Text = "Read" };
            connect.Click += connectClick;
            write.Click += writeClick;
            read.Click += readClick;
            addRow(label("Port"), port, label("Baud rate"), baudRate, label("Address"), address, connect);
            addRow(label("Register"), register, label("Values"), values, write);
            addRow(label("Count"), count, read);
            addRow(status);
            panel.Dock = DockStyle.Fill;
            Controls.Add(panel);
        }

        void connectClick(object sender, EventArgs e)
        {
            // The button caption doubles as the connection state: Disconnect means a link is open.
            if (connect.Text == "Disconnect")
            {
                Serial.disconnect(port.Text);
                connect.Text = "Connect";
                status.Text = "Disconnected";
                return;
            }
            if (!Serial.connect(port.Text, baudRate.Text))
            {
                status.Text = "Could not open " + port.Text;
                return;
            }
            // Settings are saved only after the port opened, so a failed attempt keeps the
            // previous values.
            Settings.Default.SerialPort = port.Text;
            Settings.Default.BaudRate = baudRate.Text;
            Settings.Default.Address = int.Parse(address.Text);
            Settings.Default.Save();
            connect.Text = "Disconnect";
            status.Text = "Connected";
        }

        // One value is written with function 6, several values separated by commas with function 16.
        void writeClick(object sender, EventArgs e)
        {
            // Each comma-separated entry is parsed as an int, so "5,-3" gives two values and goes
            // to writeMultiple.
            List<int> list = new List<int>(Array.ConvertAll(values.Text.Split(','), int.Parse));
            int slave = int.Parse(address.Text);
            int index = int.Parse(register.Text);
            bool done = list.Count == 1 ? Serial.write(slave, index, list[0]) : Serial.writeMultiple(slave, index, list);
            status.Text = done ? "Write succeeded" : "Write failed";
        }

        // The reply's data bytes run from index 3 up to the CRC, two per register, high byte first.
        void readClick(object sender, EventArgs e)
        {
            if (!Serial.read(int.Parse(address.Text), int.Parse(count.Text)))
            {
                status.Text = "Read failed";
                return;
            }
            List<string> registers = new List<string>();
            // For count 3 the reply holds 3 header bytes, 6 data bytes and 2 CRC bytes, so i takes
            // 3, 5 and 7, labelled registers 0 to 2.
            for (int i = 3; i < Serial.msg_read.Count - 2; i += 2)
            {
                // The cast to short shows registers as signed, so bytes 0xFF 0xFB display as -5.
                registers.Add((i - 3) / 2 + ": " + (short)(Serial.msg_read[i] << 8 | Serial.msg_read[i + 1]));
            }
            status.Text = string.Join("   ", registers);
        }

        void addRow(params Control[] controls)
        {
            panel.Controls.AddRange(controls);
            // A flow break after the last control makes the next addRow start a new line.
            panel.SetFlowBreak(controls[controls.Length - 1], true);
        }

        static Label label(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        }

        FlowLayoutPanel panel = new FlowLayoutPanel();
        ComboBox port = new ComboBox();
        TextBox baudRate = new TextBox { Width = 60 };
        TextBox address = new TextBox { Width = 40 };
        Button connect = new Button { Text = "Connect" };
        TextBox register = new TextBox { Width = 60 };
        TextBox values = new TextBox();
        TextBox count = new TextBox { Width = 60 };
        /// <summary>
        /// Zero height with width 700 lets long read results wrap instead of widening the label.
        /// </summary>
        Label status = new Label { AutoSize = true, MaximumSize = new Size(700, 0) };
    }
}
