# Stand-in for the robot controller (the device is not rebuilt): a Modbus RTU slave at address 1
# with 100 holding registers from register 0, at 19200 baud, on the port given as the argument.
# Run with Debian's /usr/bin/python3 and python3-pymodbus.
import sys

from pymodbus.datastore import ModbusSequentialDataBlock, ModbusServerContext, ModbusSlaveContext
from pymodbus.server import StartSerialServer
from pymodbus.transaction import ModbusRtuFramer

store = ModbusSlaveContext(hr=ModbusSequentialDataBlock(0, [0] * 100), zero_mode=True)
context = ModbusServerContext(slaves={1: store}, single=False)
StartSerialServer(context=context, framer=ModbusRtuFramer, port=sys.argv[1], baudrate=19200)
